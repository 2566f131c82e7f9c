// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's WWWForm, written from the project's calls.
// Its data is a real multipart/form-data body; headers gives the matching Content-Type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly string boundary = "StandInBoundary" + Guid.NewGuid().ToString("N");
		readonly MemoryStream body = new MemoryStream();

		void Part(string disposition, string mimeType, byte[] contents)
		{
			string head = "--" + boundary + "\r\nContent-Disposition: form-data; " + disposition + "\r\n" +
				(mimeType != null ? "Content-Type: " + mimeType + "\r\n" : "") + "\r\n";
			byte[] h = Encoding.UTF8.GetBytes(head);
			body.Write(h, 0, h.Length);
			body.Write(contents, 0, contents.Length);
			body.Write(new byte[] { 13, 10 }, 0, 2);
		}

		public void AddField(string fieldName, string value)
		{
			Part("name=\"" + fieldName + "\"", null, Encoding.UTF8.GetBytes(value ?? ""));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			Part("name=\"" + fieldName + "\"; filename=\"" + fileName + "\"", mimeType ?? "application/octet-stream", contents);
		}

		/// <summary>
		/// This stub always gives a multipart Content-Type, even when only text fields were added;
		/// Unity url-encodes a form that holds only AddField values.
		/// </summary>
		public Dictionary<string, string> headers {
			get { return new Dictionary<string, string> { { "Content-Type", "multipart/form-data; boundary=" + boundary } }; }
		}

		public byte[] data {
			get {
				MemoryStream all = new MemoryStream();
				body.WriteTo(all);
				byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
				all.Write(end, 0, end.Length);
				return all.ToArray();
			}
		}
	}
}
