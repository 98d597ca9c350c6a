/*
 * Stores files under Application.persistentDataPath: images and data blobs keyed by URL, plus an
 * append-only engagement log. Each URL-keyed method names its file
 * UrlShortener.Decode(url).ToString() plus an extension, .png for images and .data for text. A
 * save and a later lookup therefore meet only when both use the same URL and extension.
 * Engagements pass through the static strCachedCollection and are appended one per line with a
 * trailing comma. CallBackCheckInternet reads them back, strips that comma and then empties the
 * file. Image and byte writes run off the main thread through Loom.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

using UnityEngine;

namespace AldaRex
{
    public class PR_CacheManager
    {
        /// <summary>
        /// Hand-off slot that callers fill before CacheEngagementTracking or CacheInstallTracking,
        /// since both read it instead of taking an argument.
        /// </summary>
        public static string strCachedCollection;
        private Hashtable profileCacheMap;
        private int scale = 1;
        /// <summary>
        /// Path of the engagement log, which is also reassigned before each append and each
        /// read-back.
        /// </summary>
        private static string fileName = PR_CacheManager.GetApplicationPath() + "/engagements-caches.data";
        //  Methods

        #region Clear Cached Files
        public static void ClearData()
        {
            // Truncates the engagement log to zero length, creating the file if it does not exist.
            File.WriteAllText(fileName, string.Empty);
        }

        public static void CacheEngagementTracking()
        {
            fileName = PR_CacheManager.GetApplicationPath() + "/engagements-caches.data";

            string strToCache = strCachedCollection;
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("Caching data to file : " + fileName);
            }

            //Appending it to the file
            using (var stream = new FileStream(fileName, FileMode.Append, FileAccess.Write))
                using (StreamWriter writer = new StreamWriter(stream))
            {

                // FileMode.Append creates the log when missing. The trailing comma is part of the
                // line format, because CallBackCheckInternet removes the last character of each
                // line before decoding.
                writer.WriteLine(strToCache + ",");

                writer.Close();
            }
        }

        public static void CacheInstallTracking()
        {
            // Install data is not written to disk. It is kept in PR_Profile.InstallCaches, which
            // CallBackInstallSync clears once the install is synced.
            PR_Profile.InstallCaches = strCachedCollection;
        }

        public static void SyncAllAnalytics()
        {
        }

        public static void ClearAllCaches()
        {

            // Deletes every file directly in the persistent data folder, including the engagement
            // log and .data files, not only images. Subfolders are left alone.
            string imageCacheFolder = GetApplicationPath();
            if (Directory.Exists(imageCacheFolder))
            {
                string[] files = Directory.GetFiles(imageCacheFolder);

                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
        }

        public static void AddImageToCache(string url, Texture2D texture)
        {
            SaveTextureToFile(texture, url);
        }

        /// <summary>
        /// Resamples bilinearly into a new texture of the target size. incX reduces to
        /// 1/targetWidth, and pixel index px maps to column px % targetWidth and row px /
        /// targetWidth (integer division). With a 4x2 target, px 6 samples at u 0.5, v 0.5.
        /// </summary>
        private static Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
            Texture2D result=new Texture2D(targetWidth,targetHeight,source.format,true);
            Color[] rpixels=result.GetPixels(0);
            float incX=(1.0f / (float)source.width)*((float)source.width / (float)targetWidth);
            float incY=(1.0f / (float)source.height)*((float)source.height / (float)targetHeight);
            for(int px = 0;
            px < rpixels.Length;
            px++)
                rpixels [px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),
                                                      incY * (Mathf.Floor(px / targetWidth)));
            result.SetPixels(rpixels, 0);
            result.Apply();
            return result;
        }

        public static bool HasCachedImage(string url)
        {
            url = UrlShortener.Decode(url).ToString() + ".png";

            string path = PR_CacheManager.GetApplicationPath() + "/" + url;
            if (PR_CacheManager.IsFileExist(path))
            {

                FileInfo fileInfo = new FileInfo(path);
                // Files of 1000 bytes or less are deleted here and report false. Larger files
                // count as cached only while their last write is at most 150 hours old, so a
                // 200-hour-old image returns false but stays on disk.
                if (fileInfo.Length > 1000)//The content length can be 0 yeah
                {
                    DateTime loatAccessTime = System.IO.File.GetLastWriteTimeUtc(path);

                    DateTime currentTime = DateTime.UtcNow;
                    double hourInterval = currentTime.Subtract(loatAccessTime).TotalHours;

                    if (hourInterval > 150)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    File.Delete(path);
                }
            }

          
            return false;
        }

        /// <summary>
        /// Removes only the .png files in the folder, and the result is false on every path.
        /// </summary>
        public static bool ClearCachedImages()
        {
            System.IO.DirectoryInfo di = new DirectoryInfo(PR_CacheManager.GetApplicationPath());

            foreach (FileInfo file in di.GetFiles("*.png"))
            {
                file.Delete();
            }
            return false;
        }

        public static bool DestroyCachedImage(string url)
        {
            // Deletes only when HasCachedImage is true, so an image older than 150 hours is kept.
            // Small files are already removed by that check. The return value is false in each
            // case.
            if (HasCachedImage(url))
            {
                string fileName = UrlShortener.Decode(url).ToString() + ".png";

                string path = PR_CacheManager.GetApplicationPath() + "/" + fileName;
                File.Delete(path);
            }
            return false;
        }

        /// <summary>
        /// Builds the same path the image methods use, without checking that the file exists.
        /// </summary>
        public static string GetLocalURL(string url)
        {
            url = UrlShortener.Decode(url).ToString() + ".png";
            return PR_CacheManager.GetApplicationPath() + "/" + url;
        }

        public static Texture2D GetImageFromCache(string url)
        {
            url = UrlShortener.Decode(url).ToString() + ".png";

            string path = PR_CacheManager.GetApplicationPath() + "/" + url;
            Texture2D data = null;
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("Getting image from cache : " + path);
            }
            // Returns null when the file is missing. LoadImage resizes the 0x0 placeholder texture
            // to the decoded image.
            if (PR_CacheManager.IsFileExist(path))
            {
                byte[] image = null;
                image = File.ReadAllBytes(path);
                data = new Texture2D(0, 0, TextureFormat.RGB24, false);
                data.LoadImage(image);
            }
            else
            {
                if (!PR_Config.bReleaseVersion)
                {
                    Debug.Log("Requested file not existed : " + path);
                }
            }
            return data;
        }

        public static void SaveTextureToFile(Texture2D texture, string url)
        {

            url = UrlShortener.Decode(url).ToString() + ".png";
            // PNG encoding runs on the calling thread because it reads the Texture2D. Only the
            // file write moves to the background, where any exception is caught and dropped.
            byte[] data = texture.EncodeToPNG();



            string finalPath = PR_CacheManager.GetApplicationPath();

            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("Saving to file : " + finalPath + "/" + url);
            }

            Loom.RunAsync(() =>
                {
                    try
                    {
                        File.WriteAllBytes(finalPath + "/" + url, data);
                    }
                    catch (Exception ex)
                    {
                    }

                });
        }

        public static void SaveDataToFile(string url, string extension, byte[] bytes)
        {

            // The extension is appended as given: ".bin" yields a name ending in .bin, while "bin"
            // adds no dot. Unlike SaveTextureToFile, a failing background write is not caught
            // here.
            url = UrlShortener.Decode(url).ToString() + extension;
            string finalPath = PR_CacheManager.GetApplicationPath();

            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("Saving to file : " + finalPath + "/" + url);
            }
            Loom.RunAsync(() =>
                {
                    File.WriteAllBytes(finalPath + "/" + url, bytes);
                });
        }

        public static bool HasDataExist(string url)
        {
            // Checks only the .data name, so it answers for the string SaveDataToFile and
            // LoadDataFromFile, not for byte saves with other extensions.
            url = UrlShortener.Decode(url).ToString() + ".data";
            string path = PR_CacheManager.GetApplicationPath() + "/" + url;
            if (PR_CacheManager.IsFileExist(path))
            {
                return true;
            }
            return false;
        }

        public static void SaveDataToFile(string url, String data)
        {

            url = UrlShortener.Decode(url).ToString() + ".data";
            // Overwrites the file synchronously on the calling thread.
            File.WriteAllText(PR_CacheManager.GetApplicationPath() + "/" + url, data);
        }

        public static string LoadDataFromFile(string url)
        {
            url = UrlShortener.Decode(url).ToString() + ".data";

            string path = PR_CacheManager.GetApplicationPath() + "/" + url;
            if (PR_CacheManager.IsFileExist(path))
            {
                // A missing file gives an empty string, which looks the same as a stored empty
                // string.
                return File.ReadAllText(path, Encoding.UTF8);
            }
            else if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("Requested file not existed : " + path);
            }
            return string.Empty;
        }


        /// <summary>
        /// Handles a connectivity check result. On success it reads each cached engagement line,
        /// drops the trailing comma and decodes the JSON, then empties the log. On a request error
        /// it only logs and keeps the file.
        /// </summary>
        static int CallBackCheckInternet(UnityEngine.WWW www)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                fileName = PR_CacheManager.GetApplicationPath() + "/engagements-caches.data";

                if (!PR_CacheManager.IsFileExist(fileName))
                {
                    Debug.Log("File doesn't exist for syncing the data.");
                    return 0;
                }
                Debug.Log("Trying to read the file : " + fileName);

                //Parsing and syncing the engagements
                string strLine;
                StreamReader theReader = new StreamReader(fileName);

                while ((strLine = theReader.ReadLine()) != null)
                {
                    string strModifiedLine = strLine.Remove(strLine.Length - 1, 1);

                    if (!string.IsNullOrEmpty(strModifiedLine))
                    {
                        Hashtable engagement = (Hashtable)MiniJSONL.jsonDecode(strModifiedLine);
                        if (engagement.ContainsKey("event_name"))
                        {
                        }
                    }
                    else
                    {
                        Debug.Log("Cache parsing error");
                    }
                }
                // The reader is closed before WriteAllText so the truncation does not meet an open
                // handle on the same file.
                theReader.Close();
                File.WriteAllText(fileName, string.Empty);
            }
            else
            {
                Debug.Log(www.error);
            }
            return 0;
        }

        static int CallBackInstallSync(UnityEngine.WWW www)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                // Applied only once: when Installed is already true nothing changes, and on a
                // request error the cached install data is kept.
                if (PR_Profile.Installed == false)
                {
                    PR_Config.Log("Install synced");
                    PR_Profile.Installed = true;
                    PR_Profile.InstallCaches = string.Empty;
                }
            }
            else
            {
                Debug.Log(www.error);
            }
            return 0;
        }

        #endregion

        #region File Utility
        public static bool IsFileExist(string filePath)
        {
            return File.Exists(filePath);
        }

        public static string GetApplicationPath()
        {
            string cachePath = string.Empty;


            // Every cache path resolves here, to the folder Unity keeps across app runs.
            cachePath = Application.persistentDataPath;

            return cachePath;
        }

        #endregion


    }
}
