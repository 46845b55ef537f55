/*
 * Sends one HTTP request per instance with Unity's WWW class and delivers the deserialized JSON
 * response to a callback. The constructor starts a coroutine on a hidden persistent GameObject.
 * ConnectThread builds the optional POST form and polls each frame until the request finishes or
 * the time limit passes. OnWWWIsDone then checks the transport error, the brace shape, JsonUtility
 * deserialization and the eof and error fields before calling success or failure. CurrentStatus,
 * Log and IsComplete let a caller holding the instance watch progress, because the constructor
 * returns before the request ends.
 */
namespace JALNEDOR.Json
{
    using System;
    using UnityEngine;
    using System.Text;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Result must derive from JsonBase so the eof and error fields can be checked after
    /// deserialization.
    /// </summary>
    public class JsonController<Result> where Result : JsonBase
    {
        /// <summary>
        /// Seconds of wall-clock time the first constructor allows before reporting a timeout.
        /// </summary>
        public const float DefaultTimeLimit = 30f;

        /// <summary>
        /// Parameters are key, value pairs: even positions are field names and the following odd
        /// positions are their values.
        /// </summary>
        public JsonController(string url, Action<Result> success, Action failure, params object[] parameter)
        {
            Initialise(url, DefaultTimeLimit, success, failure, parameter);
        }

        /// <summary>
        /// A null timeLimit disables the timeout, so polling continues until WWW reports done.
        /// </summary>
        public JsonController(string url, float? timeLimit, Action<Result> success, Action failure, params object[] parameter)
        {
            Initialise(url, timeLimit, success, failure, parameter);
        }

        public bool IsComplete { get; private set; }

        public JsonConnectionStatus CurrentStatus { get; private set; }

        public string Log { get; private set; }

        private void Initialise(string url, float? timeLimit, Action<Result> success, Action failure, params object[] parameter)
        {
            // With no url nothing is started: no callback fires and IsComplete stays false.
            if (string.IsNullOrEmpty(url))
            {
                Debug.LogError("urlが設定されていません。");
                return;
            }
            Log = string.Empty;
            StartCoroutine(ConnectThread(url, timeLimit, success, failure, parameter));
        }

        private IEnumerator ConnectThread(string url, float? timeLimit, Action<Result> success, Action failure, params object[] parameter)
        {
            WWWForm form = null;
            Dictionary<string, string> post = null;
            // Without parameters, form stays null and the request goes out as a GET.
            if (parameter == null || parameter.Length <= 0)
            {
                form = null;
            }
            else
            {
                // An odd parameter count also leaves form and post null, so the request is sent as
                // a GET without the fields.
                DictionaryToWWWForm(out form, out post, parameter);
            }

            WWW www;
            // Passing a form makes WWW send a POST with those fields; the url-only constructor
            // sends a GET.
            if (form == null)
            {
                www = new WWW(url);
            }
            else
            {
                www = new WWW(url, form);
            }

            CurrentStatus = JsonConnectionStatus.Connecting;
            // DateTime.Now measures real elapsed time, independent of Time.timeScale.
            DateTime startTime = DateTime.Now;
            try
            {
                while (true)
                {
                    if (www.isDone)
                    {
                        OnWWWIsDone(www, post, success, failure);
                        yield break;
                    }

                    // Checked once per frame. Example: with the 30 second default, the first frame
                    // at which 30 or more seconds have passed since startTime calls OnTimeOut.
                    if (timeLimit.HasValue && timeLimit.Value <= (DateTime.Now - startTime).TotalSeconds)
                    {
                        OnTimeOut(www, post, failure);
                        yield break;
                    }
                    // Yielding null resumes the loop on the next frame.
                    yield return null;
                }
            }
            finally
            {
                // Set on both exits, because the finally runs when either yield break leaves the
                // iterator.
                IsComplete = true;
            }
        }

        private void OnWWWIsDone(WWW www, Dictionary<string, string> post, Action<Result> success, Action failure)
        {
            bool isError = false;
            try
            {
                // Checks run in order: transport error, JSON shape, deserialization, then the
                // server's own error and eof fields. The first check that fails picks the status
                // and calls failure.
                if (!string.IsNullOrEmpty(www.error))
                {
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.WWWError;
                    if (failure != null)
                    {
                        failure();
                    }
                    return;
                }

                if (!IsJson(www))
                {
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.JsonLack;
                    if (failure != null)
                    {
                        failure();
                    }
                    return;
                }

                Result result = GetJsonObject(www.text);
                if (result == null)
                {
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.Failure;
                    if (failure != null)
                    {
                        failure();
                    }
                    return;
                }

                // A response counts as success only when eof is true and error is empty; for
                // example, eof false with no error still goes to failure.
                if (result == null || !string.IsNullOrEmpty(result.error) || !result.eof)
                {
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.Failure;
                    if (failure != null)
                    {
                        failure();
                    }
                    return;
                }

                CurrentStatus = JsonConnectionStatus.Success;
                if (success != null)
                {
                    success(result);
                }
            }
            finally
            {
                // Built in finally, so Log is set and printed even when a callback throws; error
                // outcomes go to Debug.LogError.
                Log = "JsonController : " + CurrentStatus + "\n" + ToLog(www, post);
                if (isError)
                {
                    Debug.LogError(Log);
                }
                else
                {
                    Debug.Log(Log);
                }
            }
        }

        private void OnTimeOut(WWW www, Dictionary<string, string> post, Action failure)
        {
            // A timeout reports through the same failure callback as other errors; only
            // CurrentStatus tells them apart.
            CurrentStatus = JsonConnectionStatus.TimeOut;
            Debug.Log("JsonController : TimeOut\n" + ToLog(www, post));
            if (failure != null)
            {
                failure();
            }
        }

        /// <summary>
        /// Static inside a generic class, so each Result type gets its own host object.
        /// </summary>
        private static MonoBehaviour monoBehaviour = null;

        private void StartCoroutine(IEnumerator routine)
        {
            // Created lazily on first use. DontDestroyOnLoad keeps it across scene loads so
            // running requests continue. If the object is destroyed, Unity's overloaded == makes
            // the reference compare equal to null, and a new one is made.
            if (monoBehaviour == null)
            {
                GameObject gameObject = new GameObject("Json Thread");
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                monoBehaviour = gameObject.AddComponent<JsonThread>();
            }
            monoBehaviour.StartCoroutine(routine);
        }

        private bool DictionaryToWWWForm(out WWWForm form, out Dictionary<string, string> post, params object[] paramater)
        {
            form = null;
            post = null;
            if (paramater == null || paramater.Length <= 0)
            {
                Debug.LogError("formが設定されていません。");
                return false;
            }
            // Example: ("generateId", "abc", "presentId", new int[] {5, 7}) has four entries, so
            // two pairs are built.
            if (paramater.Length % 2 == 0)
            {
                form = new WWWForm();
                post = new Dictionary<string, string>();
                // A key repeated among the parameters makes Dictionary.Add throw.
                for (int i = 0; i < paramater.Length - 1; i += 2)
                {
                    // Pairs whose value is null are skipped and appear neither in the form nor in
                    // the log.
                    if (paramater[i + 1] != null)
                    {
                        Array array = paramater[i + 1] as Array;

                        // Non-array values are sent as their ToString text.
                        if (array == null)
                        {
                            if (paramater[i + 1] == null)
                            {
                                form.AddField(paramater[i].ToString(), (string)null);
                                post.Add(paramater[i].ToString(), null);
                            }
                            else
                            {
                                form.AddField(paramater[i].ToString(), paramater[i + 1].ToString());
                                post.Add(paramater[i].ToString(), paramater[i + 1].ToString());
                            }
                        }
                        else
                        {
                            // Arrays become repeated fields with the same name, while the log copy
                            // gets a single braced string.
                            SetFromArray(ref form, paramater[i].ToString(), array);
                            post.Add(paramater[i].ToString(), ArrayToString(array));
                        }
                    }
                }
                return true;
            }
            Debug.LogError("Postするkeyとobjectの数が一致していません");
            return false;
        }

        /// <summary>
        /// Flattens nested arrays depth first, adding each element as its own field under
        /// fieldName; null elements are sent as empty strings. Example: {5, {6, null}} adds 5, 6
        /// and an empty value.
        /// </summary>
        private void SetFromArray(ref WWWForm form, string fieldName, Array array)
        {
            if (array == null)
            {
                return;
            }
            foreach (object o in array)
            {
                if (o == null)
                {
                    form.AddField(fieldName, string.Empty);
                    continue;
                }

                if (o is Array)
                {
                    SetFromArray(ref form, fieldName, o as Array);
                    continue;
                }

                form.AddField(fieldName, o.ToString());
            }
        }

        private bool IsJson(WWW www)
        {
            if (www == null || !string.IsNullOrEmpty(www.error))
            {
                return false;
            }

            string text = www.text;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Only the first and last characters are checked. A body with leading or trailing
            // whitespace is rejected as JsonLack, and anything wrapped in braces moves on to
            // deserialization.
            if (text[0] != '{' || text[text.Length - 1] != '}')
            {
                return false;
            }
            return true;
        }

        private Result GetJsonObject(string wwwText)
        {
            object obj = null;
            try
            {
                // JsonUtility throws on malformed JSON; the catch turns that into a null result,
                // which the caller reports as a failure.
                obj = JsonUtility.FromJson<Result>(wwwText);
            }
            catch
            {
                CurrentStatus = JsonConnectionStatus.JsonDeserializationFailure;
                Debug.LogError("Jsonのデシリアライズに失敗 : \n" + wwwText);
                return null;
            }

            if (obj is Result)
            {
                return (Result)obj;
            }

            Debug.LogError("Jsonオブジェクトのキャストに失敗 : " + typeof(Result).Name);
            return null;
        }

        private string ToLog(WWW www, Dictionary<string, string> post)
        {
            // Each POST pair goes on its own line, followed by either the body text or the WWW
            // error.
            string log = "Url : " + www.url;
            if (post != null)
            {
                foreach (string key in post.Keys)
                {
                    log += ("\n" + "Post " + key + " : " + post[key]);
                }
            }

            if (string.IsNullOrEmpty(www.error))
            {
                log += "\ntext : " + www.text;
            }
            else
            {
                log += "\nerorr : " + www.error;
            }
            return log;
        }

        /// <summary>
        /// Renders an array as braced, comma-separated items, recursing into nested arrays.
        /// Example: {1, {2, 3}} becomes "{1, {2, 3}}" and an empty array becomes "{}"; a null array
        /// gives an empty string.
        /// </summary>
        public string ArrayToString(Array array)
        {
            if (array == null)
            {
                return string.Empty;
            }

            // Left null until the first element, so an empty array can be recognised at the end.
            StringBuilder stringBuilder = null;
            foreach (object o in array)
            {
                if (stringBuilder == null)
                {
                    stringBuilder = new StringBuilder();
                    stringBuilder.Append("{");
                }
                else
                {
                    stringBuilder.Append(", ");
                }

                Array a = o as Array;
                if (a != null)
                {
                    stringBuilder.Append(ArrayToString(a));
                }
                else
                {
                    stringBuilder.Append(o);
                }
            }
            if (stringBuilder == null)
            {
                return "{}";
            }
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
