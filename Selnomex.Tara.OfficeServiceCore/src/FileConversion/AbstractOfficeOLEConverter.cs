using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.OfficeServiceCore.Properties;
using log4net;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
	/// <summary>
	/// Base for converters that drive an out-of-process OLE server: each conversion runs on a
	/// worker thread with a time limit, and the server process is tracked by pid so it can be
	/// killed when it hangs.
	/// </summary>
	public abstract class AbstractOfficeOLEConverter : IFileConversionAdapter, IDisposable
	{
		private readonly static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private int _recycleCount;

		private int _usageCount;

		private string _serverExeName;

		private int _conversionTimeout;

		/// <summary>
		/// Pids of the server process this instance started; AbortServerApp kills only pids in this
		/// list.
		/// </summary>
		private ArrayList _serverPids;

		private OfficeServiceConversionManager _conversionManager;

		private OfficeServiceFileParameter[] _inputFiles;

		private OfficeServiceFileParameter[] _outputFiles;

		private string _conversionType;

		private XmlElement _conversionOptions;

		private string _workingDir;

		private Exception _failure;

		protected abstract object OleServerObject { get; set; }

		protected AbstractOfficeOLEConverter()
		{
		}

		/// <summary>
		/// Synchronized because the request is handed to the worker thread through instance fields,
		/// so two concurrent calls would overwrite each other's inputs and results.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		protected virtual OfficeServiceFileParameter[] AttemptConversion(string conversionType, string workingDir, OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions)
		{
			OfficeServiceFileParameter[] outputFiles;
			AbstractOfficeOLEConverter.Log.Debug(string.Concat("AttemptConversion - workingDir=", workingDir));
			this._conversionType = conversionType;
			this._workingDir = workingDir;
			this._inputFiles = inputFiles;
			this._conversionOptions = conversionOptions;
			// Reset before each run so a result or failure from the previous attempt is never
			// returned for this one.
			this._failure = null;
			this._outputFiles = null;
			Thread thread = new Thread(new ThreadStart(this.ConverterThread));
			bool joined = false;
			try
			{
				try
				{
					AbstractOfficeOLEConverter.Log.Debug("starting worker thread");
					thread.Start();
					// Timeout is in seconds; Init defaults it to int.MaxValue, so the value in
					// milliseconds is capped at int.MaxValue.
					joined = thread.Join((int)Math.Min(1000L * this._conversionTimeout, int.MaxValue));
					AbstractOfficeOLEConverter.Log.Debug(string.Concat("worker thread joined=", joined.ToString()));
				}
				catch (ThreadAbortException)
				{
					AbstractOfficeOLEConverter.Log.Debug("calling thread was aborted");
				}
			}
			finally
			{
				// Runs on timeout and also when the calling thread is aborted, so the worker is
				// never left running while the caller returns.
				if (!joined)
				{
					try
					{
						lock (Thread.CurrentThread)
						{
							AbstractOfficeOLEConverter.Log.Debug(string.Concat("worker thread didn't complete in ", this._conversionTimeout, " seconds"));
							thread.Abort();
							// Abort does not take effect while the worker is blocked inside a COM
							// call into the server, so after 10 seconds the server process is
							// killed to release it.
							if (!thread.Join(10000))
							{
								AbstractOfficeOLEConverter.Log.Debug("worker thread wouldn't die");
								this.AbortServerApp();
								AbstractOfficeOLEConverter.Log.Debug("waiting for worker thread to die...");
								// Waits with no limit; this returns once killing the server ends
								// the blocked call.
								thread.Join();
								AbstractOfficeOLEConverter.Log.Debug("...deadder");
							}
						}
					}
					catch (ThreadAbortException)
					{
						AbstractOfficeOLEConverter.Log.Debug("calling thread was aborted in the cleanup");
					}
				}
			}
			if (this._failure != null)
			{
				AbstractOfficeOLEConverter.Log.Error("conversion failed", this._failure);
				// A ThreadAbortException here means the worker was aborted by the timeout path, so
				// it is reported as a timeout rather than a conversion error.
				if (!(this._failure is ThreadAbortException))
				{
					throw new TaraException(string.Format(Resources.FileConversion_ConversionFailed, base.GetType().Name, conversionType), this._failure);
				}
				throw new TaraException(string.Format(Resources.FileConversion_ConversionTimeout, base.GetType().Name, conversionType, this._conversionTimeout));
			}
			else
			{
				outputFiles = this._outputFiles;
			}
			return outputFiles;
		}

		protected virtual void CloseServerApp()
		{
			try
			{
				this.TryCloseServerApp();
			}
			catch (Exception exception)
			{
				AbstractOfficeOLEConverter.Log.Error("exception closing ole server", exception);
			}
		}

		/// <summary>
		/// Worker body: starts the server on demand, runs the conversion, and records the result or
		/// exception in fields for AttemptConversion to read.
		/// </summary>
		private void ConverterThread()
		{
			AbstractOfficeOLEConverter.Log.Debug("ConverterThread started");
			bool succeeded = false;
			try
			{
				if (this.OleServerObject == null)
				{
					this.StartServerApp();
				}
				AbstractOfficeOLEConverter.Log.Debug("invoking OLE server now...");
				this._outputFiles = this.InvokeServerApp(this._conversionType, this._workingDir, this._inputFiles, this._conversionOptions);
				AbstractOfficeOLEConverter.Log.Debug("conversion complete");
				succeeded = true;
			}
			catch (Exception exception)
			{
				AbstractOfficeOLEConverter.Log.Debug("ConverterThread received exception", exception);
				this._failure = exception;
			}
			finally
			{
				// Closes the server after any failure, and after every recycleCount successful
				// uses; a recycleCount of 0 never recycles. For example, with recycleCount 5 the
				// fifth success closes it and resets the count.
				if (!succeeded || (this._recycleCount != 0 && Interlocked.Increment(ref this._usageCount) >= this._recycleCount))
				{
					this._usageCount = 0;
					this.CloseServerApp();
				}
				AbstractOfficeOLEConverter.Log.Debug("ConverterThread finishing");
			}
		}

		/// <summary>
		/// Retries once: if the first attempt throws, a second attempt runs and its exception
		/// propagates to the caller.
		/// </summary>
		public virtual OfficeServiceFileParameter[] ExecFileConversion(Action<string> fileLogger, string conversionType, string workingDir, OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions)
		{
			if (AbstractOfficeOLEConverter.Log.IsDebugEnabled)
			{
				AbstractOfficeOLEConverter.Log.Debug(string.Concat(new string[] { "ExecFileconversion:. conversionType=", conversionType, "; workingDir=", workingDir }));
				foreach (OfficeServiceFileParameter officeServiceFileParameter in inputFiles)
				{
					AbstractOfficeOLEConverter.Log.Debug(string.Concat("  input file name=", officeServiceFileParameter.FileName, "; id=", officeServiceFileParameter.FileId));
				}
			}
			bool retry = false;
			OfficeServiceFileParameter[] outputFiles = null;
			try
			{
				fileLogger("AbstractOfficeOLEConverter-AttemptConversion Begin");
				outputFiles = this.AttemptConversion(conversionType, workingDir, inputFiles, conversionOptions);
				fileLogger("AbstractOfficeOLEConverter-AttemptConversion End");
			}
			catch (Exception exception)
			{
				AbstractOfficeOLEConverter.Log.Warn("initial conversion attempt failed, trying again", exception);
				retry = true;
			}
			if (retry)
			{
				fileLogger("AbstractOfficeOLEConverter-AttemptConversion2 Begin");
				outputFiles = this.AttemptConversion(conversionType, workingDir, inputFiles, conversionOptions);
				fileLogger("AbstractOfficeOLEConverter-AttemptConversion2 End");
			}
			if (AbstractOfficeOLEConverter.Log.IsDebugEnabled)
			{
				AbstractOfficeOLEConverter.Log.Debug("ExecFileconversion completed");
				// outputFiles holds whatever the conversion returned; a null here throws while debug
				// logging is on.
				foreach (OfficeServiceFileParameter outputFile in outputFiles)
				{
					AbstractOfficeOLEConverter.Log.Debug(string.Concat("  output file name=", outputFile.FileName, "; id=", outputFile.FileId));
				}
			}
			fileLogger("AbstractOfficeOLEConverter-AttemptConversion Complete");
			return outputFiles;
		}

		public virtual void Init(OfficeServiceConversionManager conversionManager, XmlNode customProperties)
		{
			this._conversionManager = conversionManager;
			AbstractOfficeOLEConverter.Log.Debug("Init");
			// Only "oleServer" elements are read; if several appear, the last one wins.
			foreach (XmlNode childNode in customProperties.ChildNodes)
			{
				if (childNode.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				XmlElement xmlElement = (XmlElement)childNode;
				if (!xmlElement.Name.Equals("oleServer"))
				{
					continue;
				}
				this._recycleCount = Utils.ParseOptionalInt(xmlElement.GetAttribute("recycleCount"), 0);
				this._serverExeName = xmlElement.GetAttribute("exeName");
				// An absent timeout becomes int.MaxValue seconds.
				this._conversionTimeout = Utils.ParseOptionalInt(xmlElement.GetAttribute("conversionTimeout"), int.MaxValue);
			}
			this._serverPids = new ArrayList();
		}

		protected abstract void CreateServerApp();

		protected abstract void DestroyServerApp();

		/// <summary>
		/// Kills only running processes whose pids were recorded at start, then forgets the server
		/// object and clears the working directories.
		/// </summary>
		protected void AbortServerApp()
		{
			AbstractOfficeOLEConverter.Log.Debug("AbortServerApp");
			if (this._serverPids.Count == 0)
			{
				AbstractOfficeOLEConverter.Log.Debug("no processes to kill (how did that happen??)");
			}
			else
			{
				ArrayList runningPids = ProcessUtils.ListProcessesIdsByName(this._serverExeName);
				foreach (int pid in runningPids)
				{
					if (!this._serverPids.Contains(pid))
					{
						continue;
					}
					AbstractOfficeOLEConverter.Log.Debug(string.Concat("killing pid=", pid));
					ProcessUtils.KillProcess(pid);
				}
			}
			this.OleServerObject = null;
			this._serverPids.Clear();
			this._conversionManager.ClearWorkingDirs();
		}

		public void Dispose()
		{
			AbstractOfficeOLEConverter.Log.Debug("Dispose");
			this.CloseServerApp();
		}

		protected abstract OfficeServiceFileParameter[] InvokeServerApp(string conversionType, string workingDir, OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions);

		/// <summary>
		/// Finds the pid of the new server by comparing the process lists taken before and after
		/// creation, and retries up to 10 times when that is ambiguous.
		/// </summary>
		private void StartServerApp()
		{
			AbstractOfficeOLEConverter.Log.Debug("StartServerApp");
			int attempt = 0;
			while (true)
			{
				this._serverPids.Clear();
				attempt++;
				ArrayList pidsBefore = ProcessUtils.ListProcessesIdsByName(this._serverExeName);
				AbstractOfficeOLEConverter.Log.Debug("attempting to create ole server");
				this.CreateServerApp();
				AbstractOfficeOLEConverter.Log.Debug("ole server created");
				ArrayList pidsAfter = ProcessUtils.ListProcessesIdsByName(this._serverExeName);
				// A single process with this exe name after creation must be the one just created.
				if (pidsAfter.Count == 1) {
					this._serverPids = pidsAfter;
					AbstractOfficeOLEConverter.Log.Debug(string.Concat("connected to server pid=", this._serverPids[0]));
					break;
				}
				ArrayList newPids = new ArrayList();
				foreach (int pid in pidsAfter)
				{
					if (pidsBefore.Contains(pid))
					{
						continue;
					}
					newPids.Add(pid);
				}
				if (newPids.Count == 1) {
					this._serverPids = newPids;
					AbstractOfficeOLEConverter.Log.Debug(string.Concat("created new server pid=", this._serverPids[0]));
					break;
				}
				// After 10 tries, every matching pid is kept, so an abort may also kill other
				// copies of the exe.
				if (attempt >= 10) {
					this._serverPids = pidsAfter;
					EventLogger.LogEvent(string.Concat("Warning. could not determine process ID of ole server ", this._serverExeName, ". If the process needs to be aborted, other copies of the same executable may be killed too."), System.Diagnostics.EventLogEntryType.Warning);
					break;
				}
				AbstractOfficeOLEConverter.Log.Debug("unable to determine server pid, retrying");
				// Closes the ambiguous instance before trying again.
				this.CloseServerApp();
			}
		}

		private void TryCloseServerApp()
		{
			try
			{
				AbstractOfficeOLEConverter.Log.Debug("TryCloseServerApp");
				if (this.OleServerObject == null)
				{
					return;
				}
				AbstractOfficeOLEConverter.Log.Debug("closing ole server");
				this.DestroyServerApp();
				this.WaitForServerToQuit();
				this._conversionManager.ClearWorkingDirs();
			}
			finally
			{
				// Cleared even when Quit throws, so the next conversion always creates a fresh
				// server.
				this.OleServerObject = null;
			}
		}

		/// <summary>
		/// Polls for up to 10 seconds and returns as soon as any tracked pid has gone.
		/// </summary>
		private void WaitForServerToQuit()
		{
			int attempt = 0;
			while (attempt < 10)
			{
				AbstractOfficeOLEConverter.Log.Debug("waiting for server to quit");
				ArrayList runningPids = ProcessUtils.ListProcessesIdsByName(this._serverExeName);
				IEnumerator enumerator = this._serverPids.GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (!runningPids.Contains(enumerator.Current))
					{
						return;
					}
				}
				Thread.Sleep(1000);
				attempt++;
			}
			AbstractOfficeOLEConverter.Log.Warn("server did not quit after 10 seconds");
		}
	}
}
