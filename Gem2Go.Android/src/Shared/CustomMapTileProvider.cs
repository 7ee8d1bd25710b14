/*
 * Supplies Google Maps tiles by preferring a local copy and falling back to the network. GetTile
 * asks readTileImage for bytes and, when that yields null, hands the request to the
 * CustomUrlTileProvider built from the same URL template. readTileImage derives a file name from
 * the tile URL, downloads the tile into that file if it is not already there, then reads the file.
 * If no file exists after that, it reads a bundled asset under mapdata/. IO errors and
 * out-of-memory errors become null, which sends the request to the network provider.
 */
using System;
using System.IO;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Java.Net;
using zentero.data;
using System.Text.RegularExpressions;

namespace Gem2Go.Shared
{
    public class CustomMapTileProvider : Java.Lang.Object, ITileProvider
    {
        private CustomUrlTileProvider urlProvider;
        private AssetManager mAssets;
        /// <summary>
        /// 256 by 256 matches the size given to the URL provider in the constructor.
        /// </summary>
        private static int TILE_WIDTH = 256;
        private static int TILE_HEIGHT = 256;

        public CustomMapTileProvider(AssetManager assets)
            : base()
        {
            mAssets = assets;
            urlProvider = new CustomUrlTileProvider(256, 256, AppResourceTexts.basemapUrl);
        }

        public Tile GetTile(int x, int y, int zoom)
        {
            byte[] image = readTileImage(x, y, zoom);
            if (image != null)
            {
                return new Tile(TILE_WIDTH, TILE_HEIGHT, image);
            }
            else
            {
                return urlProvider.GetTile(x, y, zoom);
            }
        }

        private byte[] readTileImage(int x, int y, int zoom)
        {
            try
            {
                byte[] buff = null;
                var url = urlProvider.GetTileUrl(x, y, zoom);
                // Every non-word character becomes an underscore, so a URL ending in /5/17/11.png
                // ends up as a name ending in _5_17_11_png.img, one file per tile and zoom.
                var filename = Regex.Replace(url.ToString(), "[^\\w]", "_") + ".img";

                if (!zentero.data.FileInfo.NativeFile(zentero.data.FileInfo.StreamMode.WriteTime, filename, int.MinValue).FileExists)
                {
                    try
                    {
                        URL url2 = url;
                        URLConnection conn = url2.OpenConnection();
                        conn.Connect();

                        // A negative length means the server gave no length, so nothing is written
                        // and the asset fallback is tried instead.
                        if (conn.ContentLength >= 0)
                        { 
                            Java.IO.InputStream isBuf = new Java.IO.BufferedInputStream(url2.OpenStream());
                            try
                            {
                            using (var outStr = zentero.data.FileInfo.NativeFile(zentero.data.FileInfo.StreamMode.Write, filename, int.MinValue).FileStream)
                            {
                                int numread = 0;
                                byte[] data = new byte[1024];
                                
                                // Read returns -1 at the end of the stream, and each chunk of up
                                // to 1024 bytes is written as it arrives.
                                while ((numread = isBuf.Read(data)) != -1)
                                {
                                    outStr.Write(data, 0, numread);
                                }
                            }
                            }
                            finally
                            {
                                isBuf.Close();
                            }
                        }
                    }
                    catch(Exception)
                    {
                        // A download that broke off leaves no partial tile to be served later.
                        System.IO.File.Delete(zentero.data.FileInfo.NativeFile(zentero.data.FileInfo.StreamMode.WriteTime, filename, int.MinValue).FileName);
                    }
                }

                // Checked again because the download may have been skipped or removed after a
                // failure.
                if(zentero.data.FileInfo.NativeFile(zentero.data.FileInfo.StreamMode.WriteTime, filename, int.MinValue).FileExists)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (var inStr = zentero.data.FileInfo.NativeFile(zentero.data.FileInfo.StreamMode.Read, filename, int.MinValue).FileStream)
                        {
                            inStr.CopyTo(memoryStream);
                        }
                        memoryStream.Position = 0;
                        buff = memoryStream.ToArray();
                    }
                }
                else
                {
                    try
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // Bundled assets use the same derived name, so tiles shipped with the
                            // app are found without a network.
                            using (var inStr = mAssets.Open("mapdata/" + filename))
                            {
                                inStr.CopyTo(memoryStream);
                            }
                            memoryStream.Position = 0;
                            buff = memoryStream.ToArray();
                        }
                    }catch(Java.IO.IOException)
                    {

                    }
                }
                return buff;
            }
            catch (Java.IO.IOException)
            {
                return null;
            }
            catch (Java.Lang.OutOfMemoryError)
            {
                return null;
            }
        }
    }
}
