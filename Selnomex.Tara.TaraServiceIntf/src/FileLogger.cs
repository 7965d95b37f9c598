/*
 * Writes timestamped log lines to a file under DirectoryName and echoes each one to a log4net
 * debug logger. SaveLog then moves that file into DestLogFolder under a prefixed name. For the
 * default "prepare" prefix, it first rewrites the file with environment lines and a
 * business-services version header. NullLogger turns logging and saving into no-ops, and
 * FileParameter carries a file's id, name and optional bytes.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraServiceIntf
{
	/// <summary>
	/// Remove all logging to file for improved performance
	/// </summary>
	[Serializable]
	public class NullLogger : FileLogger
	{
		public NullLogger() : base(null, null, null)
		{
		}
		public override void Log(string msg)
		{
		}
		public override void SaveLog()
		{
		}
		public override void SaveLog(string prefixParam)
		{
		}
	}

	[Serializable]
	public class FileLogger : IFileLogger
	{
		public virtual string DirectoryName { get; set; }
		public string FileName { get; set; }
		public string DestLogFolder { get; set; }
		/// <summary>
		/// Computed on each access, so changing DirectoryName or FileName redirects later writes
		/// and saves.
		/// </summary>
		private string LogFilePath => Path.Combine(DirectoryName, FileName);

		public FileLogger(string directoryName, string fileName, string destLogFolder)
		{
			DirectoryName = directoryName;
			FileName = fileName;
			DestLogFolder = destLogFolder;
		}

		private static readonly ILog DebugLog = LogManager.GetLogger(typeof(FileLogger));
		
		public virtual void Log(string msg)
		{
			// Locking the instance serializes appends and saves through one logger, and errors are
			// swallowed so logging never throws to callers.
			lock (this)
			{
				try
				{
					DebugLog.Debug(msg);
					File.AppendAllText(LogFilePath, DateTime.Now + " " + msg + Environment.NewLine);
				}
				catch (Exception)
				{
				}
			}
		}

		public virtual void SaveLog()
		{
			SaveLog("prepare");
		}
		public virtual void SaveLog(string prefixParam)
		{
			lock (this)
			{
				// Example: prefix "prepare" and FileName "job1" give
				// DestLogFolder\preparejob1.txt.
				var destLogFileName = Path.Combine(DestLogFolder, prefixParam + FileName + ".txt");
				var logFileInfo = new FileInfo(LogFilePath);
				try
				{
					if (String.Compare(prefixParam, "prepare", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						PrependEnvironmentInfo(LogFilePath);
					}
					// If the header rewrite or the move fails, for instance because the
					// destination exists, a copy is tried and its errors are ignored too.
					logFileInfo.MoveTo(destLogFileName);
				}
				catch (Exception)
				{
					try
					{
						logFileInfo.CopyTo(destLogFileName);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private static readonly Version EmptyVersion = new Version(0, 0, 0, 0);

		private static void PrependEnvironmentInfo(string logFilePath)
		{
			var originalContent = File.ReadAllText(logFilePath);
			// The file is truncated here, which is why the original text is read first and written
			// back after the header.
			using (var wr = new StreamWriter(logFilePath))
			{
				foreach (var ln in OfficeEnvironment.LogOfficeEnvironmentConfig())
					wr.WriteLine(ln);

				var asbName = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetName()).FirstOrDefault(x => x.Name == "TaraBusinessServices" && x.Version > EmptyVersion);
				if (asbName != null)
				{
					wr.Write("BSManager Initialising version ");
					wr.Write(asbName.Version.Major);
					wr.Write(".");
					wr.Write(asbName.Version.Minor);
					wr.Write(".");
					wr.WriteLine(asbName.Version.Build);
				}
				wr.Write(originalContent);
			}
		}
	}

	[Serializable]
	public class FileParameter
	{
		public string FileId;
		public string FileName;
		public byte[] FileData;

		public FileParameter(string fileId, string fileName)
		{
			FileId = fileId;
			FileName = fileName;
		}

		public FileParameter(string fileId, string fileName, byte[] fileData)
		{
			FileId = fileId;
			FileName = fileName;
			FileData = fileData;
		}
	}

}
