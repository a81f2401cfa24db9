/*
 * Sends requests to the server over HttpWebRequest and turns every outcome, success or failure,
 * into a ServerResponce handed to a callback. The DoCmd overloads fill in defaults and all lead to
 * one seven-argument DoCmd. That method checks crypto and network state, wraps the command in an
 * ActiveThread, appends it to the shared threadPool list and starts its worker. The worker
 * (DoCmdThr) resolves the URL, optionally waits for earlier queued commands and runs HttpPost;
 * wrk_RunWorkerCompleted then invokes the callback and removes the entry. SendDataPut, SendDataGet
 * and SendDataPost call a given URL directly and skip the pool. All request paths share the static
 * certificate, the coocs cookie collection and the CurentUser tokens, and every change to the pool
 * list is made under a lock on the list itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Core.Common;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Core.ServerIO
{
	public static class ServerExchange
	{
		/// <summary>
		/// Receives the ServerResponce of one request, whether it is a success or one of the error
		/// forms built below.
		/// </summary>
		public delegate void CmdResult(ServerResponce result);

		/// <summary>
		/// Receives the results of a batch issued through the list-based DoCmd, sorted by their
		/// indx values.
		/// </summary>
		public delegate void CmdMultiResult(List<ServerResponce> result);

		/// <summary>
		/// Commands queued through DoCmd, in the order they were added. An entry is added when a
		/// command starts and removed when its completion handler finishes. DoCmdThr uses an
		/// entry's position to serialize waitAll commands, and the private waitAll helper waits for
		/// the list to empty.
		/// </summary>
		private static readonly List<ActiveThread> threadPool = new List<ActiveThread>();

		/// <summary>
		/// Shared HttpClient that sends an Accept: application/json header by default. It accepts a
		/// server certificate only when validation reports no SSL policy errors.
		/// </summary>
		private static readonly HttpClient client = new HttpClient(new HttpClientHandler
		{
			ServerCertificateCustomValidationCallback = (HttpRequestMessage message, X509Certificate2 cert, X509Chain chain, SslPolicyErrors errors) => errors == SslPolicyErrors.None
		});

		/// <summary>
		/// Client certificate attached to every outgoing request when set; while it is null,
		/// requests go without one.
		/// </summary>
		public static X509Certificate2? certificate = null;

		public static string? Cookies;

		/// <summary>
		/// Cookies captured from the last successful Register response. HttpPost clears them when a
		/// Register request starts. Every request path attaches them only while a non-empty
		/// ServerURL preference is stored.
		/// </summary>
		public static CookieCollection? coocs;

		/// <summary>
		/// Runs once before the class is first used, so the JSON Accept header is on the shared
		/// client before any request goes through it.
		/// </summary>
		static ServerExchange()
		{
			client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
		}

		/// <summary>
		/// Sends req as a JSON body with PUT to url and reports the outcome to callback. Both 200
		/// and 204 count as success, and the raw response body becomes the result text. Failures
		/// are turned into error responses according to the exception type that surfaced them. It
		/// does not use threadPool, NetworkEnable or encryption, and the callback runs inside this
		/// method after the await.
		/// </summary>
		public static async Task SendDataPut(string url, CmdResult callback, Dictionary<string, object> req)
		{
			ServerResponce res = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "PUT";
				// Authorization and the sessiontoken header are added only when the matching
				// CurentUser value is non-empty, so an anonymous request carries neither.
				if (!string.IsNullOrEmpty(CurentUser.Token))
				{
					request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + CurentUser.Token);
				}
				if (!string.IsNullOrEmpty(CurentUser.SessionToken))
				{
					request.Headers.Add("sessiontoken", CurentUser.SessionToken);
				}
				if (certificate != null)
				{
					request.ClientCertificates.Add(certificate);
				}
				// The server certificate is accepted only when the platform reports no SSL policy
				// errors. Any chain or name problem fails the request, which then surfaces as one
				// of the exceptions handled below.
				request.ServerCertificateValidationCallback = (object message, X509Certificate cert, X509Chain chain, SslPolicyErrors errors) => errors == SslPolicyErrors.None;
				// A fresh container per request keeps cookies set by one response out of later
				// requests. Only the shared coocs collection is carried over, and only while a
				// ServerURL preference is stored.
				request.CookieContainer = new CookieContainer();
				if (coocs != null && coocs.Count > 0 && !string.IsNullOrEmpty(Preferences.Get("ServerURL", "")))
				{
					request.CookieContainer.Add(coocs);
				}
				request.ContentType = "application/json; charset=utf-8;";
				// The writer is closed before the response is requested, which completes the
				// request body.
				using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
				{
					streamWriter.Write(JsonConvert.SerializeObject(req));
					streamWriter.Flush();
					streamWriter.Close();
				}
				using HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync());
				// A status other than 200 or 204 that reaches this branch without throwing is
				// reported with the status name as its code and Errors.ConnectionError as its
				// message.
				if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.NoContent)
				{
					string text = Errors.ConnectionError;
					if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						if (text.Contains("Signer certificate"))
						{
							text = Lang.Text("Сертифікат відправника некоректний", "Сертификат отправителя некорректный");
						}
						else if (text.Contains("No required SSL certificate was sent"))
						{
							text = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
						}
					}
					res = new ServerResponce(response.StatusCode.ToString(), text, ErrorLevel.ServerExternal);
				}
				else
				{
					string strOut = "";
					using (Stream stream = response.GetResponseStream())
					{
						using StreamReader streamReader = new StreamReader(stream);
						strOut = streamReader.ReadToEnd();
					}
					response.Close();
					// The raw body text is kept without parsing; deserializing it is left to the
					// caller.
					res = new ServerResponce(strOut, 1);
				}
			}
			catch (HttpRequestException httpEx)
			{
				// Starts from the exception's own message and replaces it only when an inner
				// WebException gives a status. ReceiveFailure, PipelineFailure and any status not
				// listed all map to NoConnectionToINTERNET.
				string emsg = httpEx.Message;
				if (httpEx.InnerException is WebException ex)
				{
					switch (ex.Status)
					{
					case WebExceptionStatus.ConnectFailure:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.MessageLengthLimitExceeded:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.RequestCanceled:
						emsg = Errors.RequestHasBeenCanceled;
						break;
					case WebExceptionStatus.SendFailure:
						emsg = Errors.CouldNotSendRequestToServer;
						break;
					case WebExceptionStatus.UnknownError:
						emsg = Errors.ConnectionError;
						break;
					case WebExceptionStatus.ReceiveFailure:
					case WebExceptionStatus.PipelineFailure:
					default:
						emsg = Errors.NoConnectionToINTERNET;
						break;
					}
				}
				// The two known English platform messages are swapped for localized text from
				// Lang.Text. Any other message, whether left by the switch or taken from the
				// exception, passes through unchanged.
				if (emsg == "The request timed out.")
				{
					emsg = Lang.Text("Час запиту вичерпано.", "Время запроса истекло.");
				}
				if (emsg == "Could not connect to the server.")
				{
					emsg = Lang.Text("Не вдалося підключитися до сервера.", "Не удалось установить соединение с сервером.");
				}
				res = new ServerResponce(Errors.ConnectionError, emsg, ErrorLevel.ServerExternal);
			}
			catch (TimeoutException timeoutEx)
			{
				// The inner exception's text, or the exception's own text when there is no inner
				// exception, becomes the code, and the generic connection error becomes the
				// message.
				res = new ServerResponce((timeoutEx.InnerException != null) ? timeoutEx.InnerException.ToString() : timeoutEx.ToString(), Errors.ConnectionError, ErrorLevel.ServerExternal);
			}
			catch (WebException webEx)
			{
				// HttpWebRequest reports error statuses and transport failures as WebException.
				// The server's body, if there is one, is read so its text can be matched and
				// returned.
				string emsg = Errors.ConnectionError;
				string serTxt = "";
				// webEx.Response is null when the failure produced no HTTP response. The empty
				// catch absorbs the resulting exception, and serTxt stays empty.
				try
				{
					using Stream sr = webEx.Response.GetResponseStream();
					using StreamReader streamReader = new StreamReader(sr);
					serTxt = streamReader.ReadToEnd();
				}
				catch (Exception)
				{
				}
				// A body that mentions the missing client SSL certificate gets the fixed code
				// NoClientSSLCertificate, so callers can tell this case apart. Otherwise the
				// server body becomes the code and the exception message becomes the text.
				if (serTxt.Contains("No required SSL certificate was sent"))
				{
					emsg = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
					res = new ServerResponce("NoClientSSLCertificate", emsg, ErrorLevel.ServerExternal);
				}
				else
				{
					emsg = webEx.Message;
					// A timeout message is replaced with the generic connection error.
					if (!string.IsNullOrEmpty(webEx.Message) && webEx.Message == "The request timed out.")
					{
						emsg = Errors.ConnectionError;
					}
					res = new ServerResponce(serTxt, emsg, ErrorLevel.ServerExternal);
				}
			}
			catch (Exception ex)
			{
				// Any other exception becomes an error whose code is "Conflict" (the
				// HttpStatusCode name) and whose message is the exception's own message.
				res = new ServerResponce(HttpStatusCode.Conflict.ToString(), ex.Message, ErrorLevel.ServerExternal);
			}
			// Every exception is caught above, so the callback receives exactly one result for
			// each call.
			callback(res);
		}

		/// <summary>
		/// Same flow as SendDataPut, but it issues a GET with no body, and only 200 counts as
		/// success. A 204 reply is therefore reported as an error with the code NoContent.
		/// </summary>
		public static async Task SendDataGet(string url, CmdResult callback)
		{
			ServerResponce res = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "GET";
				if (!string.IsNullOrEmpty(CurentUser.Token))
				{
					request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + CurentUser.Token);
				}
				if (!string.IsNullOrEmpty(CurentUser.SessionToken))
				{
					request.Headers.Add("sessiontoken", CurentUser.SessionToken);
				}
				if (certificate != null)
				{
					request.ClientCertificates.Add(certificate);
				}
				request.ServerCertificateValidationCallback = (object message, X509Certificate cert, X509Chain chain, SslPolicyErrors errors) => errors == SslPolicyErrors.None;
				request.CookieContainer = new CookieContainer();
				if (coocs != null && coocs.Count > 0 && !string.IsNullOrEmpty(Preferences.Get("ServerURL", "")))
				{
					request.CookieContainer.Add(coocs);
				}
				using HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync());
				if (response.StatusCode != HttpStatusCode.OK)
				{
					string text = Errors.ConnectionError;
					if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						if (text.Contains("Signer certificate"))
						{
							text = Lang.Text("Сертифікат відправника некоректний", "Сертификат отправителя некорректный");
						}
						else if (text.Contains("No required SSL certificate was sent"))
						{
							text = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
						}
					}
					res = new ServerResponce(response.StatusCode.ToString(), text, ErrorLevel.ServerExternal);
				}
				else
				{
					string strOut = "";
					using (Stream stream = response.GetResponseStream())
					{
						using StreamReader streamReader = new StreamReader(stream);
						strOut = streamReader.ReadToEnd();
					}
					response.Close();
					res = new ServerResponce(strOut, 1);
				}
			}
			catch (HttpRequestException httpEx)
			{
				string emsg = httpEx.Message;
				if (httpEx.InnerException is WebException ex)
				{
					switch (ex.Status)
					{
					case WebExceptionStatus.ConnectFailure:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.MessageLengthLimitExceeded:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.RequestCanceled:
						emsg = Errors.RequestHasBeenCanceled;
						break;
					case WebExceptionStatus.SendFailure:
						emsg = Errors.CouldNotSendRequestToServer;
						break;
					case WebExceptionStatus.UnknownError:
						emsg = Errors.ConnectionError;
						break;
					case WebExceptionStatus.ReceiveFailure:
					case WebExceptionStatus.PipelineFailure:
					default:
						emsg = Errors.NoConnectionToINTERNET;
						break;
					}
				}
				if (emsg == "The request timed out.")
				{
					emsg = Lang.Text("Час запиту вичерпано.", "Время запроса истекло.");
				}
				if (emsg == "Could not connect to the server.")
				{
					emsg = Lang.Text("Не вдалося підключитися до сервера.", "Не удалось установить соединение с сервером.");
				}
				res = new ServerResponce(Errors.ConnectionError, emsg, ErrorLevel.ServerExternal);
			}
			catch (TimeoutException timeoutEx)
			{
				res = new ServerResponce((timeoutEx.InnerException != null) ? timeoutEx.InnerException.ToString() : timeoutEx.ToString(), Errors.ConnectionError, ErrorLevel.ServerExternal);
			}
			catch (WebException webEx)
			{
				string emsg = Errors.ConnectionError;
				string serTxt = "";
				try
				{
					using Stream sr = webEx.Response.GetResponseStream();
					using StreamReader streamReader = new StreamReader(sr);
					serTxt = streamReader.ReadToEnd();
				}
				catch (Exception)
				{
				}
				if (serTxt.Contains("No required SSL certificate was sent"))
				{
					emsg = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
					res = new ServerResponce("NoClientSSLCertificate", emsg, ErrorLevel.ServerExternal);
				}
				else
				{
					emsg = webEx.Message;
					if (!string.IsNullOrEmpty(webEx.Message) && webEx.Message == "The request timed out.")
					{
						emsg = Errors.ConnectionError;
					}
					res = new ServerResponce(serTxt, emsg, ErrorLevel.ServerExternal);
				}
			}
			catch (Exception ex)
			{
				res = new ServerResponce(HttpStatusCode.Conflict.ToString(), ex.Message, ErrorLevel.ServerExternal);
			}
			callback(res);
		}

		/// <summary>
		/// Identical to SendDataPut apart from the method string, so 200 and 204 both count as
		/// success. Like the other SendData methods, it bypasses the pool, encryption and the
		/// Register cookie handling in HttpPost.
		/// </summary>
		public static async Task SendDataPost(string url, CmdResult callback, Dictionary<string, object> req)
		{
			ServerResponce res = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "Post";
				if (!string.IsNullOrEmpty(CurentUser.Token))
				{
					request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + CurentUser.Token);
				}
				if (!string.IsNullOrEmpty(CurentUser.SessionToken))
				{
					request.Headers.Add("sessiontoken", CurentUser.SessionToken);
				}
				if (certificate != null)
				{
					request.ClientCertificates.Add(certificate);
				}
				request.ServerCertificateValidationCallback = (object message, X509Certificate cert, X509Chain chain, SslPolicyErrors errors) => errors == SslPolicyErrors.None;
				request.CookieContainer = new CookieContainer();
				if (coocs != null && coocs.Count > 0 && !string.IsNullOrEmpty(Preferences.Get("ServerURL", "")))
				{
					request.CookieContainer.Add(coocs);
				}
				request.ContentType = "application/json; charset=utf-8;";
				using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
				{
					streamWriter.Write(JsonConvert.SerializeObject(req));
					streamWriter.Flush();
					streamWriter.Close();
				}
				using HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync());
				if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.NoContent)
				{
					string text = Errors.ConnectionError;
					if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						if (text.Contains("Signer certificate"))
						{
							text = Lang.Text("Сертифікат відправника некоректний", "Сертификат отправителя некорректный");
						}
						else if (text.Contains("No required SSL certificate was sent"))
						{
							text = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
						}
					}
					res = new ServerResponce(response.StatusCode.ToString(), text, ErrorLevel.ServerExternal);
				}
				else
				{
					string strOut = "";
					using (Stream stream = response.GetResponseStream())
					{
						using StreamReader streamReader = new StreamReader(stream);
						strOut = streamReader.ReadToEnd();
					}
					response.Close();
					res = new ServerResponce(strOut, 1);
				}
			}
			catch (HttpRequestException httpEx)
			{
				string emsg = httpEx.Message;
				if (httpEx.InnerException is WebException ex)
				{
					switch (ex.Status)
					{
					case WebExceptionStatus.ConnectFailure:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.MessageLengthLimitExceeded:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.RequestCanceled:
						emsg = Errors.RequestHasBeenCanceled;
						break;
					case WebExceptionStatus.SendFailure:
						emsg = Errors.CouldNotSendRequestToServer;
						break;
					case WebExceptionStatus.UnknownError:
						emsg = Errors.ConnectionError;
						break;
					case WebExceptionStatus.ReceiveFailure:
					case WebExceptionStatus.PipelineFailure:
					default:
						emsg = Errors.NoConnectionToINTERNET;
						break;
					}
				}
				if (emsg == "The request timed out.")
				{
					emsg = Lang.Text("Час запиту вичерпано.", "Время запроса истекло.");
				}
				if (emsg == "Could not connect to the server.")
				{
					emsg = Lang.Text("Не вдалося підключитися до сервера.", "Не удалось установить соединение с сервером.");
				}
				res = new ServerResponce(Errors.ConnectionError, emsg, ErrorLevel.ServerExternal);
			}
			catch (TimeoutException timeoutEx)
			{
				res = new ServerResponce((timeoutEx.InnerException != null) ? timeoutEx.InnerException.ToString() : timeoutEx.ToString(), Errors.ConnectionError, ErrorLevel.ServerExternal);
			}
			catch (WebException webEx)
			{
				string emsg = Errors.ConnectionError;
				string serTxt = "";
				try
				{
					using Stream sr = webEx.Response.GetResponseStream();
					using StreamReader streamReader = new StreamReader(sr);
					serTxt = streamReader.ReadToEnd();
				}
				catch (Exception)
				{
				}
				if (serTxt.Contains("No required SSL certificate was sent"))
				{
					emsg = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
					res = new ServerResponce("NoClientSSLCertificate", emsg, ErrorLevel.ServerExternal);
				}
				else
				{
					emsg = webEx.Message;
					if (!string.IsNullOrEmpty(webEx.Message) && webEx.Message == "The request timed out.")
					{
						emsg = Errors.ConnectionError;
					}
					res = new ServerResponce(serTxt, emsg, ErrorLevel.ServerExternal);
				}
			}
			catch (Exception ex)
			{
				res = new ServerResponce(HttpStatusCode.Conflict.ToString(), ex.Message, ErrorLevel.ServerExternal);
			}
			callback(res);
		}

		/// <summary>
		/// Cancels by clearing callbacks rather than stopping work. Each queued or running request
		/// still completes and leaves threadPool, but wrk_RunWorkerCompleted then logs a
		/// cancellation instead of calling back. Commands queued after this call are not affected.
		/// </summary>
		public static void Cancel()
		{
			lock (threadPool)
			{
				for (int i = 0; i < threadPool.Count; i++)
				{
					threadPool[i].callback = null;
				}
			}
		}

		/// <summary>
		/// Three-argument calls bind to this overload rather than to the one with an optional
		/// converter, because C# prefers a candidate that needs no default arguments. Exceptions
		/// thrown while queuing are swallowed, including those from a callback invoked
		/// synchronously by the crypto or network check, so the caller gets no signal of them.
		/// </summary>
		public static void DoCmd(ServerCmd cmd, CmdResult success, Dictionary<string, object> parameters)
		{
			try
			{
				DoCmd(cmd, EncryptRequestType.scrypt, success, parameters);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Uses the scrypt request type and passes -1, which the main overload resolves to
		/// Config.Values["DefaultTimeOut"].
		/// </summary>
		public static void DoCmd(ServerCmd cmd, CmdResult success, Dictionary<string, object> parameters, Newtonsoft.Json.Converters.IsoDateTimeConverter? converter = null)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, parameters, -1, waitAll: false, converter);
		}

		/// <summary>
		/// This overload and the ones below only supply defaults before forwarding to the
		/// seven-argument DoCmd. The defaults are scrypt when no request type is given, an empty
		/// parameter dictionary when none is given, -1 for the configured timeout, waitAll false
		/// and no date converter.
		/// </summary>
		public static void DoCmd(ServerCmd cmd, CmdResult success, Dictionary<string, object> parameters, int timeOut, bool waitAll)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, parameters, timeOut, waitAll, null);
		}

		public static void DoCmd(ServerCmd cmd, CmdResult success, Dictionary<string, object> parameters, int timeOut, Newtonsoft.Json.Converters.IsoDateTimeConverter? converter = null)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, parameters, timeOut, waitAll: false, converter);
		}

		public static void DoCmd(ServerCmd cmd, CmdResult success, Dictionary<string, object> parameters, bool waitAll)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, parameters, -1, waitAll, null);
		}

		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success)
		{
			// An empty dictionary serializes to an empty JSON object, which is then encrypted or
			// sent as is according to CurentUser.IsCript.
			DoCmd(cmd, rtype, success, new Dictionary<string, object>());
		}

		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success, int timeOut, bool waitAll)
		{
			DoCmd(cmd, rtype, success, new Dictionary<string, object>(), timeOut, waitAll, null);
		}

		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success, int timeOut)
		{
			DoCmd(cmd, rtype, success, new Dictionary<string, object>(), timeOut, waitAll: false, null);
		}

		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success, bool waitAll)
		{
			DoCmd(cmd, rtype, success, new Dictionary<string, object>(), -1, waitAll, null);
		}

		public static void DoCmd(ServerCmd cmd, CmdResult success)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, new Dictionary<string, object>());
		}

		public static void DoCmd(ServerCmd cmd, CmdResult success, int timeOut, bool waitAll)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, new Dictionary<string, object>(), timeOut, waitAll, null);
		}

		public static void DoCmd(ServerCmd cmd, CmdResult success, int timeOut)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, new Dictionary<string, object>(), timeOut, waitAll: false, null);
		}

		public static void DoCmd(ServerCmd cmd, CmdResult success, bool waitAll)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, new Dictionary<string, object>(), -1, waitAll, null);
		}

		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success, Dictionary<string, object> parameters, int timeOut)
		{
			DoCmd(cmd, rtype, success, parameters, timeOut, waitAll: false, null);
		}

		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success, Dictionary<string, object> parameters, bool waitAll)
		{
			DoCmd(cmd, rtype, success, parameters, -1, waitAll, null);
		}

		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success, Dictionary<string, object> parameters)
		{
			DoCmd(cmd, rtype, success, parameters, -1, waitAll: false, null);
		}

		public static void DoCmd(ServerCmd cmd, CmdMultiResult success, List<Dictionary<string, object>> parameters)
		{
			DoCmd(cmd, EncryptRequestType.scrypt, success, parameters);
		}

		/// <summary>
		/// Queues one command per parameter set with default settings, collecting each result into
		/// a shared list under a lock on that list. A command rejected up front by the crypto or
		/// network check adds its result synchronously and never enters the pool.
		/// </summary>
		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdMultiResult success, List<Dictionary<string, object>> parameters)
		{
			List<ServerResponce> results = new List<ServerResponce>();
			foreach (Dictionary<string, object> parameter in parameters)
			{
				DoCmd(cmd, rtype, delegate(ServerResponce r)
				{
					lock (results)
					{
						results.Add(r);
					}
				}, parameter);
			}
			// The batch callback fires only once threadPool is empty, so it also waits for any
			// unrelated commands in flight. With an empty parameters list nothing is queued, and
			// the callback receives an empty list once the pool drains.
			waitAll(delegate
			{
				// OrderBy is stable, so results that share an indx keep the order in which they
				// arrived.
				success(results.OrderBy((ServerResponce x) => x.indx).ToList());
			});
		}

		/// <summary>
		/// Returns true for Internet and also for Unknown, so an undetermined state still lets the
		/// request go out. For Local, ConstrainedInternet and None it returns false. When a
		/// callback is given, those three cases also set Config.isHasServer to false and report an
		/// Internal-level error with code "-1" through the callback. Without a callback they leave
		/// Config untouched.
		/// </summary>
		public static bool NetworkEnable(CmdResult? success = null)
		{
			bool reault = false;
			switch (Connectivity.NetworkAccess)
			{
			case NetworkAccess.Internet:
				reault = true;
				break;
			case NetworkAccess.Local:
				if (success != null)
				{
					Config.isHasServer = false;
					success(new ServerResponce("-1", Errors.NoConnectionToINTERNET, ErrorLevel.Internal));
				}
				break;
			case NetworkAccess.ConstrainedInternet:
				if (success != null)
				{
					Config.isHasServer = false;
					success(new ServerResponce("-1", Lang.Text("Обмежений доступ до Інтернету", "Ограничен доступ к Интернету"), ErrorLevel.Internal));
				}
				break;
			case NetworkAccess.None:
				if (success != null)
				{
					Config.isHasServer = false;
					success(new ServerResponce("-1", Errors.NoConnectionToINTERNET, ErrorLevel.Internal));
				}
				break;
			// Unknown is treated like Internet.
			case NetworkAccess.Unknown:
				reault = true;
				break;
			}
			return reault;
		}

		/// <summary>
		/// A zcrypt request is rejected up front when Crypto cannot encrypt, and a missing network
		/// is rejected through NetworkEnable. Both rejections report through success synchronously
		/// on the caller's thread and queue nothing. Otherwise the command is packed into an
		/// ActiveThread, appended to threadPool and its worker started, and the result arrives
		/// later through wrk_RunWorkerCompleted.
		/// </summary>
		public static void DoCmd(ServerCmd cmd, EncryptRequestType rtype, CmdResult success, Dictionary<string, object> parameters, int timeOut, bool waitAll, Newtonsoft.Json.Converters.IsoDateTimeConverter? converter)
		{
			if (rtype == EncryptRequestType.zcrypt && !Crypto.isCanCrypt)
			{
				success(new ServerResponce("-1", Errors.NoConnectionServerTryAgain, ErrorLevel.Internal));
				return;
			}
			// NetworkEnable has already invoked success when it returns false, so returning here
			// avoids a second callback.
			if (!NetworkEnable(success))
			{
				return;
			}
			ActiveThread athr = new ActiveThread();
			athr.wrk = athr.CreateWorker();
			// Both handlers are set before RunWorkerAsync, so the worker runs DoCmdThr and its
			// completion goes through wrk_RunWorkerCompleted.
			athr.wrk.RunWorkerCompleted = wrk_RunWorkerCompleted;
			athr.wrk.DoWork = DoCmdThr;
			athr.cmd = cmd;
			athr.reqParams = parameters;
			athr.callback = success;
			athr.crpType = rtype;
			athr.waitAll = waitAll;
			athr.dateConverter = converter;
			// Only -1 selects the configured default. For example, 15000 is kept as is, while -1
			// reads Config.Values["DefaultTimeOut"] and casts it to int.
			athr.TimeOut = ((timeOut == -1) ? ((int)Config.Values["DefaultTimeOut"]) : timeOut);
			lock (threadPool)
			{
				// Indx is the pool size at insertion. It is read under the same lock as the Add,
				// so two commands queued at the same moment cannot read the same count.
				athr.Indx = threadPool.Count;
				threadPool.Add(athr);
			}
			// The worker is started only after its entry is in the pool, so PoolIndex in DoCmdThr
			// finds it there.
			athr.wrk.RunWorkerAsync();
		}

		/// <summary>
		/// Polls threadPool every millisecond on a task-pool thread until the list is empty, then
		/// runs callback on that thread. It waits for every command in the pool, not only those
		/// queued by the caller.
		/// </summary>
		private static void waitAll(Events.EmptyDelegate callback)
		{
			Task.Factory.StartNew(delegate
			{
				// The event is never signalled; WaitOne(1) serves only as a one-millisecond sleep
				// between checks.
				using (EventWaitHandle eventWaitHandle = new ManualResetEvent(initialState: false))
				{
					while (threadPool.Count > 0)
					{
						eventWaitHandle.WaitOne(1);
					}
				}
				callback();
			});
		}

		/// <summary>
		/// Detaches the handlers and removes the entry after calling back, so waitAll loops see
		/// the pool shrink only once the callback has run, and also when the callback is null
		/// because the command was cancelled.
		/// </summary>
		private static void wrk_RunWorkerCompleted(ActiveThread athr)
		{
			athr.wrk.RunWorkerCompleted = null;
			athr.wrk.DoWork = null;
			try
			{
				if (athr.callback != null)
				{
					if (Config.isDebugMode)
					{
						// reqRes is set by the continuation in DoCmdThr, which the worker waits
						// for before it completes.
						Logger.Write(LogLevel.TRACE, "Complite CMD " + athr.cmd.ToString() + ": isError:" + athr.reqRes.isError + " errorCode:" + athr.reqRes.errorCode + " errorMsg:" + athr.reqRes.errorMsg);
					}
					athr.callback(athr.reqRes);
				}
				else
				{
					Logger.Write(LogLevel.TRACE, "Cancel CMD: " + athr.cmd.ToString());
				}
			}
			finally
			{
				lock (threadPool)
				{
					threadPool.Remove(athr);
				}
			}
		}

		/// <summary>
		/// Runs on the command's worker and blocks it until the response is stored in athr.reqRes,
		/// so the completion handler reads a result that is already set. It calls HttpPost with
		/// isSign false, so requests go as JSON, encrypted when CurentUser.IsCript is set.
		/// </summary>
		public static void DoCmdThr(ActiveThread athr)
		{
			if (Config.isDebugMode)
			{
				Logger.Write(LogLevel.TRACE, "Run CMD " + athr.cmd.ToString() + ":" + Common.JSON.Serialize(athr.reqParams));
			}
			// The URL is resolved on the worker from Services.URL, just before sending.
			athr.URL = Services.URL(athr.cmd);
			if (athr.waitAll)
			{
				using EventWaitHandle eventWaitHandle = new ManualResetEvent(initialState: false);
				// With waitAll set, this worker polls every millisecond until it is the first entry
				// left in threadPool, so it starts only after every earlier queued command has
				// completed; commands queued after it do not hold it back.
				while (PoolIndex(athr) > 0)
				{
					eventWaitHandle.WaitOne(1);
				}
			}
			Task task = HttpPost(athr, isSign: false).ContinueWith(delegate(Task<ServerResponce> arg)
			{
				athr.reqRes = arg.Result;
				// After an Internal or ServerExternal error, the worker holds for 500 ms before
				// finishing. This delays both the callback and the entry's removal from the pool
				// by that time; successful responses complete without the pause.
				if (athr.reqRes.isError && (athr.reqRes.errLvl == ErrorLevel.Internal || athr.reqRes.errLvl == ErrorLevel.ServerExternal))
				{
					using EventWaitHandle eventWaitHandle = new ManualResetEvent(initialState: false);
					eventWaitHandle.WaitOne(500);
				}
			});
			// Blocking here keeps the worker busy until the continuation has run, including the
			// error delay.
			Task.WaitAll(task);
		}

		/// <summary>
		/// Returns the position of athr in the pool, read under the lock. It returns -1 once the
		/// entry has been removed, which also ends the waitAll loop in DoCmdThr.
		/// </summary>
		private static int PoolIndex(ActiveThread athr)
		{
			lock (threadPool)
			{
				return threadPool.IndexOf(athr);
			}
		}

		/// <summary>
		/// Drops pool entries whose age, from TimeCreate to SyncDate.SyncNow, exceeds twice their
		/// TimeOut. A dropped entry's worker keeps running, and its completion handler still calls
		/// back; the removal only stops the entry from holding the pool open.
		/// </summary>
		private static void VerifyTimeOut()
		{
			DateTime now = SyncDate.SyncNow();
			lock (threadPool)
			{
				for (int i = 0; i < threadPool.Count; i++)
				{
					// TimeOut is in milliseconds, and the limit uses integer arithmetic. A TimeOut
					// of 30000 gives 30000*2/1000 = 60 seconds, and 1499 gives 2998/1000 = 2
					// seconds.
					if ((now - threadPool[i].TimeCreate).TotalSeconds > (double)(threadPool[i].TimeOut * 2 / 1000))
					{
						Logger.Write(LogLevel.WARNING, "Запрос завершон по истечению второго таймаута:" + threadPool[i].cmd.ToString());
						threadPool.Remove(threadPool[i]);
					}
				}
			}
		}

		/// <summary>
		/// Posts athr.reqParams to athr.URL and turns the reply, or any exception raised by the
		/// request, into a ServerResponce. The body is plain JSON, or a crypto envelope when
		/// CurentUser.IsCript is set, or content from Crypto.SignP7S_1251 when isSign is true. The
		/// reply is unpacked the same way it was packed.
		/// </summary>
		private static async Task<ServerResponce> HttpPost(ActiveThread athr, bool isSign = false)
		{
			ServerResponce ret = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(athr.URL);
				request.Method = "POST";
				if (!string.IsNullOrEmpty(CurentUser.Token))
				{
					request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + CurentUser.Token);
				}
				if (!string.IsNullOrEmpty(CurentUser.SessionToken))
				{
					request.Headers.Add("sessiontoken", CurentUser.SessionToken);
				}
				if (certificate != null)
				{
					request.ClientCertificates.Add(certificate);
				}
				request.ServerCertificateValidationCallback = (object message, X509Certificate cert, X509Chain chain, SslPolicyErrors errors) => errors == SslPolicyErrors.None;
				// A Register request starts without stored cookies, and only its successful
				// response refills coocs. Later requests reuse those cookies.
				if (athr.URL == Services.URL(ServerCmd.Register))
				{
					coocs = null;
				}
				request.CookieContainer = new CookieContainer();
				if (coocs != null && coocs.Count > 0 && !string.IsNullOrEmpty(Preferences.Get("ServerURL", "")))
				{
					request.CookieContainer.Add(coocs);
				}
				if (!isSign)
				{
					request.ContentType = "application/json; charset=utf-8;";
					if (CurentUser.IsCript)
					{
						using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
						{
							// The envelope's crdata holds the bytes of the base64 text that
							// SymmetricEncrypt returns for the JSON parameters. The reply comes
							// back in the same envelope shape and is decoded in reverse below.
							ApiCryptoEnvelope aen = new ApiCryptoEnvelope
							{
								crdata = Convert.FromBase64String(Crypto.SymmetricEncrypt(JsonConvert.SerializeObject(athr.reqParams)))
							};
							streamWriter.Write(JsonConvert.SerializeObject(aen));
							streamWriter.Flush();
							streamWriter.Close();
						}
					}
					else
					{
						using StreamWriter streamWriter = new StreamWriter(request.GetRequestStream());
						streamWriter.Write(JsonConvert.SerializeObject(athr.reqParams));
						streamWriter.Flush();
						streamWriter.Close();
					}
				}
				else
				{
					// Signed requests go as octet-stream, with content derived from
					// Crypto.SignP7S_1251 over the JSON parameters. DoCmdThr, the caller, passes
					// isSign false.
					request.ContentType = "application/octet-stream";
					using StreamWriter streamWriter = new StreamWriter(request.GetRequestStream());
					ByteArrayContent baContent = new ByteArrayContent(Convert.FromBase64String(Crypto.SignP7S_1251(JsonConvert.SerializeObject(athr.reqParams))));
					streamWriter.Write(baContent);
					streamWriter.Flush();
					streamWriter.Close();
				}
				using HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync());
				// A non-200 reply that reaches this branch without an exception is reported with
				// its status name as the code. On this path a 204 reply also counts as an error,
				// unlike in SendDataPut and SendDataPost.
				if (response.StatusCode != HttpStatusCode.OK)
				{
					string text = Errors.ConnectionError;
					if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						if (text.Contains("Signer certificate"))
						{
							text = Lang.Text("Сертифікат відправника некоректний", "Сертификат отправителя некорректный");
						}
						else if (text.Contains("No required SSL certificate was sent"))
						{
							text = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
						}
					}
					ret = new ServerResponce(response.StatusCode.ToString(), text, ErrorLevel.ServerExternal);
				}
				else
				{
					if (athr.URL == Services.URL(ServerCmd.Register))
					{
						// Cookies are stored only after a 200 reply, so a failed Register leaves
						// coocs null after the clearing above.
						coocs = response.Cookies;
					}
					if (!isSign)
					{
						if (CurentUser.IsCript)
						{
							string strOut = "";
							using (Stream stream = response.GetResponseStream())
							{
								using StreamReader streamReader = new StreamReader(stream);
								strOut = streamReader.ReadToEnd();
							}
							response.Close();
							ApiCryptoEnvelope aan = JSON.Deserialize<ApiCryptoEnvelope>(strOut);
							// crdata is turned back into base64 because SymmetricDecrypt takes the
							// same text form that SymmetricEncrypt produced.
							ret = new ServerResponce(Crypto.SymmetricDecrypt(Convert.ToBase64String(aan.crdata, 0, aan.crdata.Length)), 1);
						}
						else
						{
							string strOut = "";
							using (Stream stream = response.GetResponseStream())
							{
								using StreamReader streamReader = new StreamReader(stream);
								strOut = streamReader.ReadToEnd();
							}
							response.Close();
							ret = new ServerResponce(strOut, 1);
						}
					}
					else
					{
						// The raw body is copied into a byte array. ParseP7S then extracts the
						// content bytes, which are decoded as windows-1251 text.
						byte[] buff = null;
						using (Stream stream = response.GetResponseStream())
						{
							using StreamReader streamReader = new StreamReader(stream);
							using MemoryStream stream_r = new MemoryStream();
							streamReader.BaseStream.CopyTo(stream_r);
							buff = stream_r.ToArray();
						}
						response.Close();
						Crypto.ParseP7S(buff, out var _, out var d_content);
						ret = new ServerResponce(Encoding.GetEncoding("windows-1251").GetString(d_content, 0, d_content.Length), 1);
					}
				}
			}
			catch (HttpRequestException httpEx)
			{
				// Unlike in the SendData methods, the starting message here is
				// Errors.ConnectionError rather than the exception's own text.
				string emsg = Errors.ConnectionError;
				if (httpEx.InnerException is WebException ex)
				{
					switch (ex.Status)
					{
					case WebExceptionStatus.ConnectFailure:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.MessageLengthLimitExceeded:
						emsg = Errors.NoConnectionServerTryAgain;
						break;
					case WebExceptionStatus.RequestCanceled:
						emsg = Errors.RequestHasBeenCanceled;
						break;
					case WebExceptionStatus.SendFailure:
						emsg = Errors.CouldNotSendRequestToServer;
						break;
					case WebExceptionStatus.UnknownError:
						emsg = Errors.ConnectionError;
						break;
					case WebExceptionStatus.ReceiveFailure:
					case WebExceptionStatus.PipelineFailure:
					default:
						emsg = Errors.NoConnectionToINTERNET;
						break;
					}
				}
				if (emsg == "The request timed out.")
				{
					emsg = Lang.Text("Час запиту вичерпано.", "Время запроса истекло.");
				}
				if (emsg == "Could not connect to the server.")
				{
					emsg = Lang.Text("Не вдалося підключитися до сервера.", "Не удалось установить соединение с сервером.");
				}
				ret = new ServerResponce(Errors.ConnectionError, emsg, ErrorLevel.ServerExternal);
			}
			catch (TimeoutException timeoutEx)
			{
				// Timeouts here report NoConnectionServerTryAgain as the message, where the
				// SendData methods use ConnectionError.
				ret = new ServerResponce((timeoutEx.InnerException != null) ? timeoutEx.InnerException.ToString() : timeoutEx.ToString(), Errors.NoConnectionServerTryAgain, ErrorLevel.ServerExternal);
			}
			catch (WebException webEx)
			{
				string emsg = Errors.ConnectionError;
				string serTxt = "";
				try
				{
					using Stream sr = webEx.Response.GetResponseStream();
					using StreamReader streamReader = new StreamReader(sr);
					serTxt = streamReader.ReadToEnd();
				}
				catch (Exception)
				{
				}
				// Two certificate texts are checked in order: the missing client certificate, then
				// "400 The SSL certificate error". Each match returns at once with its own fixed
				// code. Otherwise timeouts and TLS channel failures get their own messages, and
				// the server body becomes the code.
				if (serTxt.Contains("No required SSL certificate was sent"))
				{
					emsg = Lang.Text("Не надіслано необхідний сертифікат SSL", "Требуемый сертификат SSL не был отправлен");
					ret = new ServerResponce("NoClientSSLCertificate", emsg, ErrorLevel.ServerExternal);
					return ret;
				}
				if (serTxt.Contains("400 The SSL certificate error"))
				{
					emsg = Lang.Text("Сертифікат не задовільнює вимоги серверу. Перевірьте відповідність сертифікату.", "Сертификат не удовлетворяет требованиям сервера. Проверьте соответствие сертификата.");
					ret = new ServerResponce("ErrorClientSSLCertificate", emsg, ErrorLevel.ServerExternal);
					return ret;
				}
				emsg = webEx.Message;
				// A timeout is recognised from an exact "The request timed out." message, from
				// "Gateway Time-out" in the server body, or from "Connection timed out" in the
				// message. The last two are compared case-insensitively, and all three are
				// reported as Errors.TimeOutError.
				if ((!string.IsNullOrEmpty(webEx.Message) && webEx.Message == "The request timed out.") || serTxt.ToLower().Contains("Gateway Time-out".ToLower()) || emsg.ToLower().Contains("Connection timed out".ToLower()))
				{
					emsg = Errors.TimeOutError;
				}
				// A SecureChannelFailure message is replaced with a localized
				// ERR_SSL_PROTOCOL_ERROR message that names the stored ServerURL.
				if (!string.IsNullOrEmpty(emsg) && emsg.ToLower().Contains("SecureChannelFailure".ToLower()))
				{
					emsg = Lang.Text($"Сервер {Preferences.Get("ServerURL", "")} надіслав недійсну відповідь.\nERR_SSL_PROTOCOL_ERROR", $"Сервер {Preferences.Get("ServerURL", "")} отправил недействительный ответ.\nERR_SSL_PROTOCOL_ERROR");
				}
				ret = new ServerResponce(serTxt, emsg, ErrorLevel.ServerExternal);
			}
			catch (TaskCanceledException canceledEx)
			{
				// TaskCanceledException derives from OperationCanceledException, not from the
				// exception types above, so cancellations land here with the message
				// NoConnectionServerTryAgain.
				ret = new ServerResponce(canceledEx.Message, Errors.NoConnectionServerTryAgain, ErrorLevel.ServerExternal);
			}
			catch (Exception)
			{
				ret = new ServerResponce(HttpStatusCode.Conflict.ToString(), Errors.ConnectionError, ErrorLevel.ServerExternal);
			}
			// This only clears the method's local parameter; the caller's ActiveThread and its
			// fields are untouched.
			athr = null;
			return ret;
		}

		/// <summary>
		/// Calls ToString on data before deserializing, so a string is passed through as is, while
		/// a null data throws NullReferenceException.
		/// </summary>
		public static T GetObj<T>(object data)
		{
			return (T)JSON.Deserialize(data.ToString(), typeof(T));
		}

		/// <summary>
		/// Reports Config.isOffline only; the network itself is checked by NetworkEnable.
		/// </summary>
		public static bool CheckOffline()
		{
			if (Config.isOffline)
			{
				return true;
			}
			return false;
		}
	}
}
