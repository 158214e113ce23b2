using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace ftptest
{
    /// <summary>
    /// FTP client for the software check: lists a folder on the update server and downloads files
    /// from it, through the framework's FtpWebRequest.
    /// </summary>
    class FtpClass
    {
        private readonly string host;
        private readonly string user;
        private readonly string pass;

        public FtpClass(string hostIP, string userName, string password)
        {
            host = hostIP;
            user = userName;
            pass = password;
        }

        private FtpWebRequest CreateRequest(string path, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(host.TrimEnd('/') + "/" + path.TrimStart('/'));
            request.Credentials = new NetworkCredential(user, pass);
            request.UseBinary = true;
            request.UsePassive = true;
            request.KeepAlive = false;
            request.Method = method;
            return request;
        }

        /// <summary>
        /// Copies the server file remoteFile into localFile. Errors are thrown to the caller.
        /// </summary>
        public void download(string remoteFile, string localFile)
        {
            using (FtpWebResponse response = (FtpWebResponse)CreateRequest(remoteFile, WebRequestMethods.Ftp.DownloadFile).GetResponse())
            using (Stream ftpStream = response.GetResponseStream())
            using (FileStream localStream = new FileStream(localFile, FileMode.Create))
            {
                ftpStream.CopyTo(localStream);
            }
        }

        /// <summary>
        /// One line of the server's detailed listing per entry. When the server can't be reached
        /// or refuses the listing, the result is a single empty string.
        /// </summary>
        public string[] directoryListDetailed(string directory)
        {
            try
            {
                List<string> lines = new List<string>();
                using (FtpWebResponse response = (FtpWebResponse)CreateRequest(directory, WebRequestMethods.Ftp.ListDirectoryDetails).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }
                return lines.Count > 0 ? lines.ToArray() : new[] { "" };
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return new[] { "" };
            }
        }
    }
}
