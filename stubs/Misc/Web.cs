// Stand-ins for UnityEngine.WWW (real HTTP; the setting BLINK_GOOGLEAPIS points the googleapis
// host at the replacement URL shortener on this machine) and for Android's Java bridge
// (AndroidJavaObject/AndroidJavaClass: an Intent keeps what it is given, and startActivity
// prints the intent it is asked to start).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public class WWW
    {
        const string GoogleApis = "https://www.googleapis.com";
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; private set; } = string.Empty;
        public bool isDone { get; private set; }

        /// <summary>Posts at once and waits for the answer; the game's frames are simulated,
        /// so the request is done by the frame after it was made.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            string host = Environment.GetEnvironmentVariable("BLINK_GOOGLEAPIS");
            if (!string.IsNullOrEmpty(host) && url.StartsWith(GoogleApis)) url = host.TrimEnd('/') + url.Substring(GoogleApis.Length);
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    if (headers != null && headers.TryGetValue("Content-Type", out string type))
                        request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(type);
                }
                HttpResponseMessage response = s_Client.Send(request);
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                // No answer: the text stays empty.
            }
            isDone = true;
        }
    }

    public class AndroidJavaObject
    {
        internal readonly string m_ClassName;
        internal string m_Action, m_Type;
        internal readonly List<string> m_Extras = new List<string>();

        /// <summary>
        /// The constructor arguments are ignored here, whereas Unity passes them to the Java
        /// constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "setAction": m_Action = (string)args[0]; break;
                case "setType": m_Type = (string)args[0]; break;
                case "putExtra": m_Extras.Add(args[0] + "=" + args[1]); break;
                default: Engine.Print("Android: " + m_ClassName + "." + methodName); break;
            }
            // A call whose return type this object matches gives back this same wrapper, and any
            // other gives default, where Unity returns the Java method's actual result.
            return this is ReturnType self ? self : default;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent)
            {
                StringBuilder sb = new StringBuilder("Android: startActivity " + intent.m_Action + " type " + intent.m_Type);
                foreach (string extra in intent.m_Extras) sb.Append("\n  " + extra);
                Engine.Print(sb.ToString());
            }
            else
            {
                Engine.Print("Android: " + m_ClassName + "." + methodName);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, string> s_Statics = new Dictionary<string, string>
        {
            { "ACTION_SEND", "android.intent.action.SEND" },
            { "EXTRA_TEXT", "android.intent.extra.TEXT" },
            { "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
        };

        public AndroidJavaClass(string className) : base(className) { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            // Only these three string constants are known; any other string field gives default
            // here, where Unity reads the real Java field.
            if (typeof(FieldType) == typeof(string) && s_Statics.TryGetValue(fieldName, out string value)) return (FieldType)(object)value;
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            return default;
        }
    }
}
