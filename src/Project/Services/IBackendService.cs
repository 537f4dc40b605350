/*
 * Backend contract built around RequestVo: Request and Login each take one, and ServiceCallback
 * receives one. BackendServiceEvent numbers InstanceListReady 0, LoggedIn 1 and LoginError 2.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using Assets.Scripts.Project.Services.Vo;

namespace Assets.Scripts.Project.Services
{
    public enum BackendServiceEvent
    {
        InstanceListReady,
        LoggedIn,
        LoginError
    }

    public delegate void ServiceCallback(RequestVo request);

    public interface IBackendService
    {
        void Request(RequestVo request);
        void Login(RequestVo request);
        void Logout();
    }
}
