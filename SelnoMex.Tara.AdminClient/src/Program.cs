/*
 * Holds the admin client's shared static settings, zip helpers and entry point. Initialize must
 * run before the static fields are read: it resolves the runtime directory, reads settings from
 * Config/Resources/AdminClient.xml, and then creates the BSManager. AddListToZip opens one archive
 * and passes each listed file to AddToZip, which writes it as one entry. Main starts the AdminMain
 * form.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.ServiceProcess;
using ICSharpCode.SharpZipLib.Zip;

using Selnomex.Tara.BusinessServices;

namespace SelnoMex.Tara.AdminClient
{
    public class DataReceivedEventArgs : EventArgs
    {
        public string Text;

        public DataReceivedEventArgs(string text)
        {
            this.Text = text;
        }
    }
	
    public class Program
	{
        public static string _Version = "1.0";
		public static string _MaxEmailLogSize;
		public static string _appDir;
		public static bool _needRestart;
		public static string _webDir;
		public static string _connString;
        public static string _aspCompiler;
        public static string _aspCompilerArg;
		public static BSManager _bsMgr;
		public static AuthorizationManager _autMgr;
		public static System.Windows.Forms.Form frmAppService;

		/// <summary>
		/// With an empty outFile, the archive goes to the temp folder and is named from
		/// getcurrDate's day, month and year digits, joined without separators. Otherwise the given
		/// path is used and returned.
		/// </summary>
		public static string AddListToZip(System.Collections.IList iFiles,string outFile) 
		{
			ZipOutputStream zipstream;

			if (outFile == "")
			{
				zipstream = new ZipOutputStream(File.Create(Path.GetTempPath() + @"//" + getcurrDate() + ".zip"));

			}
			else
			{
				zipstream = new ZipOutputStream(File.Create(outFile));
			}

			zipstream.SetLevel(5); 
			int icount = iFiles.Count;
			// AddToZip skips paths that do not exist, so missing files leave no entry.
			foreach (string file in iFiles) 
			{
				AddToZip (zipstream, file);
			}

			// Finish writes the archive's closing directory, and Close then releases the
			// underlying file.
			zipstream.Finish();

			zipstream.Close();

			if (outFile =="")
			{
				return Path.GetTempPath() + @"//" + getcurrDate() + ".zip";
			}
			else
			{
				return outFile;
			}
		} 

		public static void AddToZip(ZipOutputStream zipStream, string file)
		{
			FileStream ZipfileStream;
			bool renamed = false;
			string fName = Path.GetFileName(file);
			if (File.Exists(file)) {
				try {
					// If the file cannot be opened, for example because another process holds it,
					// a copy named file + "[1]" is read instead. The copy is deleted afterwards,
					// and a failed delete is ignored.
					ZipfileStream = System.IO.File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
				}
				catch (Exception) {
					System.IO.File.Copy(file,file + "[1]", true);
					ZipfileStream = File.Open(file + "[1]", FileMode.Open, FileAccess.Read, FileShare.Read);
					renamed = true;
				}
				byte[] buffer = new byte[ZipfileStream.Length];
				ZipfileStream.Read(buffer, 0, buffer.Length);
				// The entry is named by file name only, so the file's folder path is not stored in
				// the archive.
				ZipEntry newEntry = new ZipEntry(fName);
				zipStream.PutNextEntry(newEntry);
				zipStream.Write(buffer, 0, buffer.Length);
				ZipfileStream.Close();
				if (renamed) {
					try {
						File.Delete(file + "[1]");
					}
					catch (Exception) {
					}
				}
			}
		}

		public static string getcurrDate()
		{
			return DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString();
		}

		public static void Initialize() 
		{
			_needRestart = false;

			// If the appSetting is absent, the runtime directory defaults to "..". GetFullPath
			// resolves it against the process's current directory.
			_appDir = ConfigurationManager.AppSettings["Tara.Runtime.Dir"];
			if( _appDir == null) _appDir = "..";
			_appDir = Path.GetFullPath(_appDir);

			String xmlFile = _appDir + "/Config/Resources/AdminClient.xml";
			XmlDocument doc = new XmlDocument();
			doc.Load(xmlFile);

			// Each setting is the add element with a matching key attribute. Its value is read as
			// the second attribute, so elements with fewer than two attributes are ignored and the
			// field keeps its earlier value.
			String xpath = "/" + doc.DocumentElement.Name + "/adminAppConfiguration/add[@key = 'Tara.Web.Dir']";
			XmlNode node = doc.SelectSingleNode(xpath);
			if( node != null && node.Attributes.Count > 1 )
			{
				_webDir = node.Attributes[1].Value;
				// A relative web directory is resolved against _appDir, not the current directory.
				if( !Path.IsPathRooted( _webDir ) ) _webDir = Path.GetFullPath( _appDir + "/" + _webDir );
			}

			xpath = "/" + doc.DocumentElement.Name + "/adminAppConfiguration/add[@key = 'ASP.NET.Compiler']";
			node = doc.SelectSingleNode(xpath);
			if( node != null && node.Attributes.Count > 1 )
			{
				// An empty compiler value stays empty rather than being turned into a full path.
				if (node.Attributes[1].Value != "")
					_aspCompiler = Path.GetFullPath( node.Attributes[1].Value );
                else
					_aspCompiler = "";
			}

			xpath = "/" + doc.DocumentElement.Name + "/adminAppConfiguration/add[@key = 'ASP.NET.Compiler.Argument']";
			node = doc.SelectSingleNode(xpath);
			if( node != null && node.Attributes.Count > 1 )
			{
				if (node.Attributes[1].Value != "")
					_aspCompilerArg = node.Attributes[1].Value;
				else
					_aspCompilerArg = "";
			}

			xpath = "/" + doc.DocumentElement.Name + "/adminAppConfiguration/add[@key = 'MaxEmailLogSize']";
			node = doc.SelectSingleNode(xpath);
			if( node != null && node.Attributes.Count > 1 )
			{
				_MaxEmailLogSize = node.Attributes[1].Value;
			}

			// BSManager is created last because it needs the resolved _appDir.
			_bsMgr = new BSManager(_appDir, true, null);
		}

        [STAThread]
        static void Main()
        {
            // Visual styles are enabled before any form is created or run.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new AdminMain());
        }

    }

	/// <summary>
	/// Form derived from AppService with a 606 by 372 client area. Its Load handler does nothing.
	/// </summary>
	public class ApplicationService : AppService
	{
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ApplicationService
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(606, 372);
			this.Name = "ApplicationService";
            this.Load += new System.EventHandler(this.ApplicationService_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        private void ApplicationService_Load(object sender, EventArgs e)
        {

        }
	}
} 
