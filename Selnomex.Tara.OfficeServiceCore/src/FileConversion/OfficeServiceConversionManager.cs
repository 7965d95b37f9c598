using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using log4net;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.Configuration;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
    public class OfficeServiceConversionManager : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Dictionary<string, IFileConversionAdapter> _convertersByConversionType;
        private readonly List<string> _workingDirectoriesToDelete;

        public OfficeServiceConversionManager() : this(true)
        {
        }

        /// <summary>
        /// With false, no dictionaries are created, so the working-dir methods return at once and
        /// GetConverter or GetConverters throw.
        /// </summary>
        protected OfficeServiceConversionManager(bool initializeFromConfig)
        {
            if (!initializeFromConfig)
            {
                return;
            }
            _convertersByConversionType = new Dictionary<string, IFileConversionAdapter>();
            _workingDirectoriesToDelete = new List<string>();

            foreach (FileConversionAdapterConfig cfg in OfficeServiceConfigurations.AdapterConfigs.Values)
            {
                // Throws on a type name that cannot be resolved, so the null check never skips
                // anything. A conversion type listed twice across configs makes Add throw.
                var clazz = Type.GetType(cfg.AdapterName, true);
                if (clazz == null)
                {
                    continue;
                }

                var adapter = (IFileConversionAdapter)Activator.CreateInstance(clazz);
                adapter.Init(this, cfg.CustomProperties);

                foreach (string conversionType in cfg.ConversionTypes)
                {
                    _convertersByConversionType.Add(conversionType, adapter);
                }
            }
        }

        public virtual OfficeServiceFileParameter[] PerformConversion(
            Action<string> fileLogger, string conversionType, string workingDir,
            OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions
        )
        {
            if (fileLogger == null)
            {
                fileLogger = s => { };
            }
            var converter = GetConverter(conversionType);
            // One conversion at a time per adapter; an adapter mapped to several types shares this
            // lock across them.
            lock (converter)
            {
                return converter.ExecFileConversion(fileLogger, conversionType, workingDir, inputFiles, conversionOptions);
            }
        }

        /// <summary>
        /// A directory that cannot be deleted now stays queued and is retried on each later call
        /// and on Dispose.
        /// </summary>
        public virtual void DeleteWorkingDir(string workingDir)
        {
            if (_workingDirectoriesToDelete == null)
            {
                return;
            }

            lock (_workingDirectoriesToDelete)
            {
                _workingDirectoriesToDelete.Add(workingDir);
                ClearWorkingDirs();
            }
        }

        public virtual void ClearWorkingDirs()
        {
            if (_workingDirectoriesToDelete == null)
            {
                return;
            }
            lock (_workingDirectoriesToDelete)
            {
                // delete files
                var processedDirs = new List<string>();

                foreach (var dirname in _workingDirectoriesToDelete)
                {
                    Utils.DeleteDirectorySilent(dirname);

                    // check if filename is still there
                    var existsDir = Directory.Exists(dirname);
                    Log.Info("ClearWorkingDirs: deleting dir " + dirname + " exists=" + existsDir);
                    // Only directories that are really gone leave the list; removal happens after
                    // the loop so the list is not changed while enumerated.
                    if (!existsDir)
                    {
                        processedDirs.Add(dirname);
                    }
                }

                // remove files that are processed
                foreach (var dirname in processedDirs)
                {
                    _workingDirectoriesToDelete.Remove(dirname);
                }
            }
        }

        public static XmlElement GenerateConversionOptions(params string[] options)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<conversionOptions />");
            var root = doc.DocumentElement;
            foreach (var opt in options)
            {
                if (root == null)
                {
                    continue;
                }
                root.SetAttribute(opt, "true");
            }
            return root;
        }

        public IFileConversionAdapter[] GetConverters()
        {
            // Distinct because one adapter can serve several conversion types; each is disposed
            // only once.
            return _convertersByConversionType.Values.Distinct().ToArray();
        }

        public IFileConversionAdapter GetConverter(string conversionType)
        {
            return _convertersByConversionType[conversionType];
        }

        public virtual void Dispose()
        {
            if (_convertersByConversionType != null)
            {
                foreach (var converter in GetConverters())
                {
                    converter.Dispose();
                }
                _convertersByConversionType.Clear();
                _convertersByConversionType = null;
            }
            ClearWorkingDirs();
        }
    }
}
