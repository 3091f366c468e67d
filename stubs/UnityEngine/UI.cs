// A stand-in of the Unity engine: its UI, TextMesh Pro and web requests, as the scripts call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ForEach(c => c());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ForEach(c => c(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Always there here, unlike Unity, where it is null while no EventSystem is active.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class ScrollRect : Component
    {
        public RectTransform content;
    }

    // The nearest active Selectable below or above is the next one.
    public class Selectable : Component
    {
        // A field that gets the focus selects all its text, so that typing replaces it.
        public void Select()
        {
            EventSystem.current.currentSelectedGameObject = gameObject;
            if (this is TMPro.TMP_InputField field)
                field.selectAll = true;
        }

        public Selectable FindSelectableOnDown() => Nearest(-1);
        public Selectable FindSelectableOnUp() => Nearest(1);

        Selectable Nearest(int direction) => FindObjectsOfType<Selectable>()
            .Where(s => (s.transform.position.y - transform.position.y) * direction > 0)
            .OrderBy(s => Math.Abs(s.transform.position.y - transform.position.y)).FirstOrDefault();
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field: setting it neither clamps nor calls onValueChanged, as Unity's
        /// Slider.value does.
        /// </summary>
        public float value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Password }
        public string text = "";
        /// <summary>
        /// Not enforced here; Unity's field cuts its text to this length when it is above zero.
        /// </summary>
        public int characterLimit;
        internal bool selectAll;
        public ContentType contentType;
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) => this.text = text;
        }

        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// Setting it calls no onValueChanged listeners, unlike Unity's dropdown, which does and
        /// refreshes its caption.
        /// </summary>
        public int value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
    }
}

namespace UnityEngine.Networking
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(Task task) : base(task) { }
    }

    // A real HTTP request; a POST carries the form's fields url-encoded.
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient();
        readonly string url;
        readonly WWWForm form;

        UnityWebRequest(string url, WWWForm form) { this.url = url; this.form = form; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, formData);

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation(Task.Run(Answer));
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        async Task Answer()
        {
            try
            {
                using HttpResponseMessage answer = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                downloadHandler.text = await answer.Content.ReadAsStringAsync();
                result = answer.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (!answer.IsSuccessStatusCode)
                    error = $"HTTP/1.1 {(int)answer.StatusCode} {answer.ReasonPhrase}";
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host: " + e.Message;
            }
        }

        public void Dispose() { }
    }
}
