/*
 * Reads an optional culture code from the command-line arguments, applies it as the thread's UI
 * culture, and then runs the main form; if the code is unknown, the user is told and the UI
 * culture falls back to the thread's formatting culture.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;


namespace PolyDist
{
	/// <summary>
	/// Classe principale contenant La fonction Main
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Point d'entrée principal de l'application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            string culture = "";
            string textualInfo;

             // Each argument 2 or 5 characters long, such as "fr" or "fr-FR", is taken as a
             // culture code, so the last such argument wins.
             if (args.Length != 0)
             { foreach (string s in args)
                {if (s.Length == 2 || s.Length == 5)
                        culture = s;
                }
             }
             if (culture != "")
             {
                 try
                 {
                     Thread.CurrentThread.CurrentUICulture = new
                                            CultureInfo(culture);
                    textualInfo = Thread.CurrentThread.
                                                   CurrentCulture.ToString();
                 }
                 catch (System.Globalization.CultureNotFoundException)
                 {
                     MessageBox.Show("Given culture code " + culture + " does not exist.");
                    // The fallback copies the thread's formatting culture into the UI culture.
                    textualInfo = Thread.CurrentThread.
                                                   CurrentCulture.ToString();
                    Thread.CurrentThread.CurrentUICulture = new
                                          CultureInfo(textualInfo);

                }
            }

			// These settings must come before the first form is created.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new frmMain());
		}
	}
}
