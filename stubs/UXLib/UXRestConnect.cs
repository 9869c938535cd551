/*
 * Stand-in for the room-connection library UXLib: a plain HTTP request that returns the reply's
 * body.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace UXLib.Connect
{
	public static class UXRestConnect
	{
		public const string REST_METHOD_GET = "GET";

		static readonly HttpClient http = new HttpClient();

		/// <summary>Blocks until the reply comes; string.Empty when the request fails.</summary>
		public static string RequestURL(string baseUrl, string path, string method, string body)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), baseUrl + path);
				if (!string.IsNullOrEmpty(body)) request.Content = new StringContent(body, Encoding.UTF8, "application/json");
				using (HttpResponseMessage response = http.Send(request))
				using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
				{
					return reader.ReadToEnd();
				}
			}
			catch (Exception e)
			{
				Debug.Log("UXRestConnect: " + method + " " + baseUrl + path + " failed: " + e.Message);
				return string.Empty;
			}
		}
	}
}
