/*
 * Rewrites two build files under the install folder after installation, replacing a fixed
 * source-folder path with the folder that holds the installer assembly. The RunInstaller attribute
 * lets the install tooling find the class, and the constructor hooks the AfterInstall handler. For
 * each file, the handler reads all the text, replaces the path, and writes the text back.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace CustomInstaller
{
	[RunInstaller(true)]
	public class MyInstaller : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MyInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {		
			this.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.MyInstaller_AfterInstall);
		}
		#endregion

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }   

		private void MyInstaller_AfterInstall(object sender, InstallEventArgs e)
		{
            #region replace in the file
            string thestring = "";
            // The folder of the executing assembly is taken as the install folder.
            string installDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			string filePath = Path.Combine(installDir, "SmartDeviceApplication\\BuildCab\\BuildCab.bat");
            try
            {
				using (StreamReader sr = File.OpenText(filePath))
				{
					thestring = sr.ReadToEnd();
                    // The appended backslash keeps the rest of each path valid: prefix + "a.exe"
                    // becomes installDir\a.exe.
                    thestring = thestring.Replace("C:\\Program Files\\Jalvato\\SmartCurrency Sources\\", installDir + "\\");
				}
				// The reader is closed before this, because CreateText truncates the same file and
				// the whole text has already been read.
				using (StreamWriter writer = File.CreateText(filePath))
				{
					writer.Write(thestring);
					writer.Flush();
				}
            }
			catch (IOException _e)
			{
				// Only IOException is caught; the user sees a warning and the second file is still
				// processed.
				MessageBox.Show(_e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			
			// Same read-replace-write steps for the second file, reusing and overwriting
			// thestring.
			filePath = Path.Combine(installDir, "SmartDeviceApplication\\BuildCab\\SmartDeviceCurrency_PPC.inf");
			try
			{
				using (StreamReader sr = File.OpenText(filePath))
				{
					thestring = sr.ReadToEnd();
					thestring = thestring.Replace("C:\\Program Files\\Jalvato\\SmartCurrency Sources\\", installDir + "\\");
				}
				using (StreamWriter writer = File.CreateText(filePath))
				{
					writer.Write(thestring);
					writer.Flush();
				}
			}
			catch (IOException _e)
			{
				MessageBox.Show(_e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			#endregion
		}
	}
}
