/*
 * Builds a multipart/form-data body in memory from text fields and optional image files, posts it
 * with WebClient to a fixed endpoint, and returns true only when the JSON reply's code field reads
 * 200. Text fields are written first, then one part named file per existing image, then the
 * closing boundary. Missing image paths are skipped, while network, file and JSON parse errors
 * reach the caller as exceptions. The COMPLAINTS_URL environment variable, when set, takes the
 * fixed endpoint's place.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Threading.Tasks;
using TorlaVex.AppCommonEx.Controls;
using System.Net.Http;

namespace TorlaVex.AppCommonEx.Ex
{
    public class ComplaintHelper
    {
        private const string ComplaintsUrl = "https://feedback.example/Statistics_branch/api/saveUserComplaints";
        /// <summary>
        /// Every delimiter line and the Content-Type header must carry this exact value.
        /// </summary>
        private const string Boundary = "WebKitFormBoundaryVFAV6iACjwkGHYYK";
        /// <summary>
        /// 投诉方法
        /// </summary>
        /// <param name="keyValues">反馈的数据</param>
        /// <param name="imagePaths">图片的本地路径</param>
        /// <returns></returns>
        public async static Task<bool> ComplaintAsync(Dictionary<string, string> keyValues, IEnumerable<string> imagePaths = null, string method = "POST")
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // 添加 form-data
                    StringBuilder sb = new StringBuilder();
                    // Each field becomes its own part, inserted unescaped: a field text=hi yields
                    // the delimiter line, a disposition line with name "text", a blank line, then
                    // hi and CRLF.
                    foreach (var kv in keyValues)
                    {
                        sb.Append("--" + Boundary + "\r\n");
                        sb.Append("Content-Disposition: form-data; name=\"" + kv.Key + "\"" + "\r\n\r\n");
                        sb.Append(kv.Value + "\r\n");
                    }

                    writer.Write(Encoding.UTF8.GetBytes(sb.ToString()));

                    if (imagePaths != null)
                    {
                        foreach (var imagePath in imagePaths)
                        {
                            if (!File.Exists(imagePath))
                            {
                                continue;
                            }

                            writer.Write(Encoding.UTF8.GetBytes("--" + Boundary + "\r\n"));
                            var fileName = Path.GetFileName(imagePath);
                            // Image parts carry no Content-Type of their own, and each file is
                            // read whole into memory before being appended.
                            writer.Write(Encoding.UTF8.GetBytes("Content-Disposition: form-data; name=\"file\"" + "; filename=\"" + fileName + "\""));
                            writer.Write(Encoding.UTF8.GetBytes("\r\n\r\n"));
                            writer.Write(File.ReadAllBytes(imagePath));
                            writer.Write(Encoding.UTF8.GetBytes("\r\n"));
                        }
                    }

                    writer.Write(Encoding.UTF8.GetBytes("--" + Boundary + "--\r\n"));

                    // Flushing before ToArray ensures every byte the writer buffered is in the
                    // stream that gets uploaded.
                    writer.Flush();

                    using (WebClient client = new WebClient())
                    {
                        // 设置HTTP协议的HEAD段
                        client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data;boundary=" + Boundary;
                        client.Headers[HttpRequestHeader.KeepAlive] = "true";
                        
                        //放行图片
                        client.Headers[HttpRequestHeader.Accept] = "*/*";
                        var data = await client.UploadDataTaskAsync(Environment.GetEnvironmentVariable("COMPLAINTS_URL") ?? ComplaintsUrl, method, stream.ToArray());
                        var result = Encoding.UTF8.GetString(data, 0, data.Length);
                        var jObj = JObject.Parse(result);
                        // A numeric 200 also converts to the string "200"; a missing code field
                        // casts to null and gives false.
                        return (string)jObj["code"] == "200";
                    }
                }
            }
        }
    }
}
