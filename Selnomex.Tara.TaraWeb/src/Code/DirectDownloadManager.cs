/*
 * Copies document contents into files under the web root so the web server can serve them
 * directly. Each browsing session gets one random directory name, kept in a shared table, and
 * every file that session asks for is written there. GetDownloadUrl creates a file only when it is
 * missing, so later calls for the same document reuse it. The constructor deletes the whole
 * download tree. ClearDirectoryForSession forgets a session's name and removes its directory, so a
 * later call for that session gets a new name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Web;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using log4net;
using log4net.Core;

namespace Selnomex.Tara.TaraWeb.Code
{
    /**
     * Used to create random URLs for documents to download, which are then directly delivered by the web server.
     */
	public class DirectDownloadManager
	{
		/// <summary>
		/// Length of the random directory name passed to MakeRandomString.
		/// </summary>
		private const int DIR_NAME_LEN = 32;

		/// <summary>
		/// Maps session id to that session's random directory name; every read and write is done
		/// while holding a lock on the table.
		/// </summary>
		private Hashtable _sessionMapping;
		private string _downloadPath;
		private string _downloadUrl;
        private AppManager _appMgr;

        public DirectDownloadManager(AppManager appMgr)
		{
		    _appMgr = appMgr;
            // The same relative directory is joined to RootUrl for URLs and to WebRootDir for disk
            // paths, so a file's URL and its disk path differ only in that prefix.
            string downloadDir = _appMgr.DynamicDirectory + "/DirectDownload";
            _downloadUrl = _appMgr.RootUrl + "/" + downloadDir;
            _downloadPath = _appMgr.WebRootDir + "/" + downloadDir;

			_sessionMapping = new Hashtable();
			// The table starts empty, so directories left from an earlier instance could never be
			// reused; they are deleted here.
			EmptyDownloadDir();
		}

		// for each browsing session, reuse the random URL assigned, so that the same URL leads to what is desired 
		public string GetDownloadUrl(HttpContext context, DocumentDTO doc, ViewerPluginContext pluginContext)
		{
            string sessionId = context.Session.SessionID;
			string urlRandomPart;

			lock(_sessionMapping)
			{
				// A missing key returns null from the Hashtable, which marks a session that has no
				// directory yet.
				urlRandomPart = (string) _sessionMapping[sessionId];
                if (urlRandomPart == null)
                {
                    urlRandomPart = MakeRandomDirName();
                    _sessionMapping[sessionId] = urlRandomPart;
                }
			}

            string versionInfo = "";
            // With a plugin context, the file name gets a version suffix and goes into a
            // subdirectory named by Vid. For example, document 42, version 3, Vid "v1" and
            // extension ".pdf" give "<random>/v1/42.3.pdf".
            if (pluginContext != null)
            {
                versionInfo = "." + pluginContext.Version;
                urlRandomPart = urlRandomPart + "/" + pluginContext.Vid;
            }
			string fileName = doc.ObjectId + versionInfo +
                _appMgr.FileFormatList.GetFileExtension(doc.FormatName, doc.FileName);
			string fullFilePath = _downloadPath + "/" + urlRandomPart + "/" + fileName;

			lock(urlRandomPart)
			{
				// An existing file is returned as is, without fetching the contents again.
				if (!File.Exists(fullFilePath))
				{
					Directory.CreateDirectory(_downloadPath + "/" + urlRandomPart);

					// CreateNew throws if the file already exists instead of overwriting it.
					using (Stream iStream = new FileStream(fullFilePath, FileMode.CreateNew, FileAccess.Write))
                    {

                        Stream oStream;
                        // Without a plugin, the contents go straight into the file. With a plugin,
                        // they are buffered in memory, rewound, and then passed through the format
                        // adapter's filter into the file.
                        if (pluginContext == null)
                        {
                            oStream = iStream;
                        }
                        else
                        {
                            oStream = new MemoryStream();
                        }

                        bool success = false;
                        try
                        {
                            DocMarkUpParamsDTO docMarkupParams = new DocMarkUpParamsDTO();
                            docMarkupParams.DocumentId = doc.ObjectId;
                            docMarkupParams.OrigFormat = true;
                            _appMgr.BSInterface.GetDocumentContents(
                                SessionUtils.GetLoginContext(context.Session),
                                docMarkupParams, oStream);

                            if (pluginContext != null)
                            {
                                oStream.Seek(0, SeekOrigin.Begin);
                                _appMgr.GetFileFormatAdapter(doc.FormatName).FilterContents(pluginContext,
                                    context.Request, oStream, iStream);
                            }

                            success = true;
                        }
                        finally
                        {
                            // On failure the partly written file is deleted. Otherwise the
                            // File.Exists check would make later calls return a URL to incomplete
                            // contents.
                            iStream.Close();
                            if (!success)
                            {
                                Utils.DeleteFileSilent(fullFilePath);
                            }
                        }
					}
				}
			}

			return _downloadUrl + "/" + urlRandomPart + "/" + fileName;
		}
        
        /// <summary>
        /// Writes the back end's self-test PDF to a fixed name under SelfTest, replacing any
        /// earlier copy. It returns the disk path, not a URL.
        /// </summary>
        public string SelfTest_GetTestPdf(LoginContext loginContext)
        {
            string selfTestDir = _downloadPath + "/SelfTest";
            Directory.CreateDirectory(selfTestDir);

            using (Stream documentStream = (Stream)_appMgr.BSInterface.SelfTest(loginContext,
                SelfTestTypes.TEST_TYPE_GET_TEST_DOCUMENT, "pdf"))
            {
                string documentLocation = selfTestDir + "/Test_pdf.pdf";

                Utils.DeleteFileSilent(documentLocation);

                using (Stream documentWriter = new FileStream(documentLocation, FileMode.Create, FileAccess.Write))
                {
                    Utils.CopyStream(documentStream, documentWriter);
                }

                return documentLocation;
            }
        }
        
        public void ClearDirectoryForSession(System.Web.HttpSessionStateBase Session)
        {
            string sessionId = Session.SessionID;
            string urlRandomPart;

            // The mapping is removed under the lock, but the directory, including any Vid
            // subdirectories, is deleted after the lock is released.
            lock (_sessionMapping)
            {
                urlRandomPart = (string)_sessionMapping[sessionId];
                if (urlRandomPart == null)
                {
                    return;
                }

                _sessionMapping.Remove(sessionId);
            }

            //  May as well delete twice
            Utils.DeleteDirectorySilent(_downloadPath + "/" + urlRandomPart);
            Utils.DeleteDirectorySilent(_downloadPath + "/" + urlRandomPart);
        }


		private string MakeRandomDirName()
		{
            return _appMgr.MakeRandomString(DIR_NAME_LEN);
		}

		private void EmptyDownloadDir()
		{
			Utils.DeleteDirectorySilent(_downloadPath);
		}

	}
}
