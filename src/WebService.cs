using System.Collections;
using UnityEngine;

namespace Plugin {

    /// <summary>
    /// The publisher's web service. Requests run on this component and go to url.
    /// </summary>
    public class WebService : SingletonDontDestroy<WebService> {
        /// <summary>
        /// Version of the priority answer; RequestPrioritySucces reads version 2.
        /// </summary>
        public static readonly int VERSION = 2;
        [Header("Configuration Web Service:")]
        public string url = "http://127.0.0.1:8080/";
    }

    public class RequestListener {
        private RequestListenerSucces m_succes;
        private RequestListenerFailure m_failure;

        public RequestListener(RequestListenerSucces succes, RequestListenerFailure failure) {
            m_succes = succes;
            m_failure = failure;
        }

        public RequestListenerSucces Succes {
            get { return m_succes; }
        }

        public RequestListenerFailure Failure {
            get { return m_failure; }
        }
    }

    /// <summary>
    /// A GET to the web service. The answer's body goes to the success callback; a failure goes
    /// to the failure callback with the HTTP status, or 0 when nothing answered.
    /// </summary>
    public abstract class Request {
        private string m_path;
        private RequestListener m_listener;

        protected Request(string path, RequestListener listener) {
            m_path = path;
            m_listener = listener;
        }

        public void execute() {
            WebService.Instance.StartCoroutine(Send());
        }

        private IEnumerator Send() {
            WWW www = new WWW(WebService.Instance.url + m_path);
            yield return www;
            if (www.error == null) {
                m_listener.Succes(www.text);
            } else {
                int code = 0;
                string status;
                if (www.responseHeaders.TryGetValue("STATUS", out status)) int.TryParse(status.Split(' ')[1], out code);
                m_listener.Failure(code);
            }
        }
    }

    public class RequestPriority : Request {
        public RequestPriority(int version, RequestListener listener) : base("priority?version=" + version, listener) {}
    }

    public class RequestInitializateTracking : Request {
        public RequestInitializateTracking(RequestListener listener) : base("tracking", listener) {}
    }

}
