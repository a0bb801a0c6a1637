using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DorsaNo.EFieldVoltage;
using Xunit;

// One display, one message loop: the form tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FieldDrawForm.Tests
{
	static class Helpers
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Get<T>(object obj, string strName)
		{
			for(Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(strName, Flags);
				if(field != null)
					return (T)field.GetValue(obj);
			}
			throw new MissingFieldException(strName);
		}

		public static object Call(object obj, string strName, params object[] args)
		{
			for(Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(strName, Flags);
				if(method != null)
					return method.Invoke(obj, args);
			}
			throw new MissingMethodException(strName);
		}

		// Form1 is started from the folder that holds it and the solver, as the README starts it.
		public static Form1 ShowForm1()
		{
			Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Form1).Assembly.Location));
			Form1 form = new Form1();
			form.Show();
			Application.DoEvents();
			return form;
		}

		// Paints a control into a bitmap through its Paint handlers.
		public static Bitmap Render(Control control)
		{
			Bitmap bmp = new Bitmap(control.Width, control.Height);
			using(Graphics g = Graphics.FromImage(bmp))
				Call(control, "OnPaint", new PaintEventArgs(g, control.ClientRectangle));
			return bmp;
		}

		public static int CountDifferentPixels(Bitmap bmp1, Bitmap bmp2)
		{
			int nCount = 0;
			for(int x = 0; x < bmp1.Width; x++)
				for(int y = 0; y < bmp1.Height; y++)
					if(bmp1.GetPixel(x, y) != bmp2.GetPixel(x, y))
						nCount++;
			return nCount;
		}

		// Runs code that shows a modal dialog, closes the dialog and returns all its text.
		public static string CloseDialogShownBy(Action show)
		{
			string strSeen = null;
			using(Timer timer = new Timer())
			{
				timer.Interval = 300;
				timer.Tick += delegate
				{
					foreach(Form form in Application.OpenForms)
					{
						if(form.Modal)
						{
							timer.Stop();
							strSeen = AllText(form);
							form.Close();
							break;
						}
					}
				};
				timer.Start();
				show();
			}
			return strSeen;
		}

		static string AllText(Control control)
		{
			string strText = control.Text;
			// Mono's message box draws its text itself.
			if(control.GetType().Name == "MessageBoxForm")
				strText += "\n" + Get<string>(control, "msgbox_text");
			foreach(Control child in control.Controls)
				strText += "\n" + AllText(child);
			return strText;
		}

		// Radial field data round a trace centred at (0, -6): V falls from 1 to 0 along each radial.
		public static CEVCollection MakeRadialData()
		{
			CEVCollection data = new CEVCollection();
			for(int nRadial = 1; nRadial <= 13; nRadial++)
			{
				float fAngle = -90 + 15 * (nRadial - 1);
				double dCos = Math.Cos(fAngle * Math.PI / 180), dSin = Math.Sin(fAngle * Math.PI / 180);
				for(int k = 0; k <= 12; k++)
				{
					float fR = 1.5f + 0.25f * k, fE = 400f / (fR * fR);
					int n = data.AddPoint((float)(fR * dCos), (float)(-6 - fR * dSin), 1 - k / 12f,
						(float)(fE * dCos), (float)(-fE * dSin), fE);
					data[n].nRadial = nRadial;
					data[n].fAngle = fAngle;
				}
			}
			return data;
		}
	}
}
