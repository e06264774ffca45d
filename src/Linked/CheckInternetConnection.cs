/*
 * Offers three independent connectivity tests: the Windows InternetCheckConnection API, an HTTP
 * request that must return status 200 within five seconds, and a TCP connect to port 80 with a
 * three-second wait. The methods share no state, so each can be called on its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;

namespace WelraRix.Linked
{
	/// <summary>
	/// Useful method to check if a computer is connected to the internet
	/// </summary>
	public class CheckInternetConnection
	{
	   [Flags]
	   enum InternetConnectionState : int
	   {
		   INTERNET_CONNECTION_MODEM = 0x01,
		   INTERNET_CONNECTION_LAN = 0x02,
		   INTERNET_CONNECTION_PROXY = 0x04,
		   INTERNET_RAS_INSTALLED = 0x10,
		   INTERNET_CONNECTION_OFFLINE = 0x20,
		   INTERNET_CONNECTION_CONFIGURED = 0x40
	   }
	   /// <summary>
	   /// Checks if an internet connection is present or not
	   /// </summary>
	   /// <param name="url">Some url on the internet to use</param>
	   /// <returns>True if there is a connection, otherwise false</returns>
	   public bool IsInternetConnected(string url)
	   {
		  bool Result = false;

		  // Flag value 1 makes the API attempt a connection to the URL rather than rely on cached
		  // state; the reserved argument must be 0.
		  if (InternetCheckConnection(url, 1, 0))
			 Result = true;

		  return Result;
	   }

	   [DllImport("wininet.dll", EntryPoint = "InternetCheckConnection", SetLastError = true)]
	   private static extern bool InternetCheckConnection(
		  string lpszUrl, int dwFlags, int dwReserved);


	   public bool WebRequestCheck(string URL, out string errMessage)
	   {
		  HttpWebResponse response = null;
		  bool result = false;
		  errMessage = "";

		  try
		  {
			 HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);
			 request.Timeout = 5000;
			 request.Credentials = CredentialCache.DefaultNetworkCredentials;

			 // GetResponse throws for most non-success statuses, so those end in the catch with
			 // errMessage set; a non-200 response that does not throw still yields false.
			 response = (HttpWebResponse)request.GetResponse();

			 if (response.StatusCode == HttpStatusCode.OK)
				result = true;
		  }

		  catch (Exception ex)
		  {
			  // GetBaseException gives the innermost exception's message, such as a name
			  // resolution error wrapped in a WebException.
			  errMessage = ex.GetBaseException().Message;
			  result = false;
		  }

		  finally
		  {
			  // Closes the response whether or not the check succeeded.
			  if (response != null)
				  response.Close();
		  }

		  return result;
	   }

	   public bool WebRequestCheck(string URL)
	   {
		   string errMsg;
		   return this.WebRequestCheck(URL, out errMsg);
	   }

	   public bool CheckSocketConnection(string url)
	   {
		   Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		   bool result = false;
		   try
		   {
			   // url is passed to port 80 as a host name, not parsed as a URL. Exceptions from
			   // BeginConnect reach the caller after the finally block closes the socket.
			   var connectResult = s.BeginConnect(url, 80, null, null);
			   connectResult.AsyncWaitHandle.WaitOne(3000, true);
			// Connected is read after waiting at most three seconds, so a connect that has not
			// finished by then gives false.
			result = s.Connected;
		   }
		   finally
		   {
			   s.Close();
		   }
		   return result;
	   }
	}
}
