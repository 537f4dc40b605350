/*
 * Sends JSON requests to the backend with UnityWebRequest, each running as a coroutine on the
 * context view's ContextView. Request and Login append the request's Command to ServerUrl and
 * upload its Data. On failure, CheckForErrors dispatches a SystemEvent.ServerError; otherwise the
 * reply is parsed into request.Response, request.Callback is invoked and the request is disposed.
 * OnPostConstruct must run before either call, since it sets the coroutine host.
 */
using System;
using System.Collections;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Service.NetConnection;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Project.Services
{
	public class BackendService : IBackendService
	{
		//***** PRIVATE FIELDS ***** //
		private static string _sessionId;

		/// <summary>
		/// Each URI is this prefix followed directly by a command such as a BackendServiceCommand
		/// value; nothing is inserted between them.
		/// </summary>
		private const string ServerUrl = "http://backend.example:8090//";

		/// <summary>
		/// Null until OnPostConstruct runs, so calling Request or Login earlier throws.
		/// </summary>
		private MonoBehaviour _root;

		//***** INJECTS ***** //
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }


		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public INetConnectionService netConnectionService { get; set; }

		//***** UNITY METHODS ***** //
		[PostConstruct]
		public void OnPostConstruct()
		{
			_root = contextView.GetComponent<ContextView>();
		}

		//***** PUBLIC METHODS ***** //

		public void Request(RequestVo request)
		{
			_root.StartCoroutine(ConnectServer(request));
		}

		public void Login(RequestVo request)
		{
			_root.StartCoroutine(LoginInner(request));
		}

		public void Logout()
		{
			var uri = ServerUrl + "logout";
			// Fire and forget: the request is never awaited, no callback runs and errors are not
			// reported.
			var www = new UnityWebRequest(uri, RequestType.POST.ToString());
			www.downloadHandler = new DownloadHandlerBuffer();
			www.SetRequestHeader("Content-Type", "application/json");
			www.SendWebRequest();
		}

		//***** PRIVATE METHODS ***** //
		private IEnumerator ConnectServer(RequestVo request)
		{
			Debug.Log("REQUESTED: " + request.Command + " - " + request.Type);

			string adress = ServerUrl + request.Command;
			var www = new UnityWebRequest(adress, request.Type);
			// Only an exactly empty Data sends no body; any other value is UTF-8 encoded and
			// uploaded.
			if (request.Data != string.Empty)
			{
				string data = request.Data;
				byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(data);
				www.uploadHandler = new UploadHandlerRaw(bodyRaw);
			}
			www.downloadHandler = new DownloadHandlerBuffer();

			www.SetRequestHeader("Content-Type", "application/json");

			yield return www.SendWebRequest();

			// On failure the error event has already been dispatched, and the callback never runs.
			if (CheckForErrors(www))
				yield break;


			request.Response = JsonConvert.DeserializeObject<GenericResponseVo>(www.downloadHandler.text);

			// ConnectedFromAnotherDevice raises ResponseCodePanel with that code and skips the
			// callback; LoginInner has no such check.
			if (request.Response.responseCode == Enums.ResponseCodes.ConnectedFromAnotherDevice)
			{
				dispatcher.Dispatch(ServerEvent.ResponseCodePanel, request.Response.responseCode);
				yield break;
			}

			request.Callback(request);
			// Clears Callback after it runs, so the finished request holds no delegate.
			request.Dispose();
		}

		private IEnumerator LoginInner(RequestVo request)
		{
			Debug.Log("LOGIN: " + request.Data);
			string adress = ServerUrl + request.Command;
			var www = new UnityWebRequest(adress, request.Type);
			string data = request.Data;
			// Unlike ConnectServer, the body is always attached, even when Data is empty.
			byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(data);
			www.uploadHandler = new UploadHandlerRaw(bodyRaw);
			www.downloadHandler = new DownloadHandlerBuffer();

			www.SetRequestHeader("Content-Type", "application/json");

			yield return www.SendWebRequest();
			if (CheckForErrors(www))
				yield break;

			request.Response = JsonConvert.DeserializeObject<GenericResponseVo>(www.downloadHandler.text);

			request.Callback(request);
			request.Dispose();
		}

		/// <summary>
		/// Returns true when the request failed. A network error dispatches ServerDown if
		/// netConnectionService reports a connection, and NoConnection if not. An HTTP error status
		/// (400 or above) dispatches ServerError.
		/// </summary>
		private bool CheckForErrors(UnityWebRequest www)
		{
			if (www.isNetworkError)
			{
				if (netConnectionService.Available)
				{
					dispatcher.Dispatch(SystemEvent.ServerError, Enums.ErrorCode.ServerDown);
				}
				else
				{
					dispatcher.Dispatch(SystemEvent.ServerError, Enums.ErrorCode.NoConnection);
				}

				return true;
			}
			else if (www.isHttpError)
			{
				dispatcher.Dispatch(SystemEvent.ServerError, Enums.ErrorCode.ServerError);
				return true;
			}

			return false;
		}
	}
}
