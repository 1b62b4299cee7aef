/*
 * Sends typed, reflection-described HTTP requests to a game backend through Unity's WWW and hands
 * each result back to the caller through events. ValtelorAPI is a set of static entry points that
 * forward request objects to APIHandler.Instance. APIRequest is the shared base: its constructor
 * fills attribute defaults and copies shared app settings, subclasses set their endpoint path in
 * Initialize, and Validate/IsValid check the properties against their attributes. GenerateRequest
 * turns attributed properties into a signed POST form or a GET query string, ReadyResponse
 * captures the finished WWW result, and APICoroutine then raises the completion or error event and
 * clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;

namespace Valtelor
{
    #region ValtelorAPI
    /// <summary>
    /// Each method only passes its request object to APIHandler.Instance.MakeAPIRequest, so any
    /// handlers must be attached to the request before the call. The analytic and AppData methods
    /// pass false as the second argument; every other method uses the one-argument form.
    /// </summary>
    public static class ValtelorAPI
    {
        #region Analytic

        private static Action<APIRequest> AnalyticErrorCallback;
        private static Action<APIRequest> AnalyticRequestCallback;
        private static Action<APIRequest> AnalyticFailedRequestCallback;
        private static Action<APIRequest> AnalyticBypassedCallback;
        private static Action<APIRequest> AnalyticInvalidCallback;

        private static Action<APIRequest> OldAnalyticErrorCallback;
        private static Action<APIRequest> OldAnalyticRequestCallback;
        private static Action<APIRequest> OldAnalyticFailedRequestCallback;
        private static Action<APIRequest> OldAnalyticBypassedCallback;
        private static Action<APIRequest> OldAnalyticInvalidCallback;


        /// <summary>
        /// long.MinValue equals the CustomID default and its IgnoreOnValues entry, so
        /// PrepareRequest leaves the customId field out of the request entirely.
        /// </summary>
        public static void SendAnalytic(AnalyticDefinedTags tag)
        {
            SendAnalytic(tag, long.MinValue);
        }

        /// <summary>
        /// Builds an AnalyticRequest with handlers that only log, so analytics report their outcome
        /// to the console and raise no dialog in any of the handled cases.
        /// </summary>
        public static void SendAnalytic(AnalyticDefinedTags tag, long customId)
        {
            AnalyticRequest req = new AnalyticRequest();
            req.Tag = tag;
            req.CustomID = customId;
            req.OnRequestBypassed += (obj) =>
            {
                Debug.Log("Bypassed Analytic: " + ((AnalyticRequest)obj).Tag);
            };
            req.OnRequestInvalid += (obj) =>
            {
                Debug.Log(string.Format("Invalid Data! Code: {0}\n{1}", obj.InvalidCode, obj.InvalidMessage));
            };

            // GetResponse returns null when the JSON cannot be mapped, which is why a null
            // response is reported as an unknown format rather than as a rejected analytic.
            req.OnRequestCompletion += (obj) =>
            {
                DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
                if (resp != null)
                {
                    if (resp.valid)
                    {
                        Debug.Log("Received confirmation for analytic " + ((AnalyticRequest)obj).Tag.ToString());
                    }
                    else
                    {
                        Debug.Log("Received failure for analytic " + ((AnalyticRequest)obj).Tag.ToString() + resp.message);
                    }
                }
                else
                {
                    Debug.LogError("Format of analytic response could not be detected!");
                }
            };
            // These empty handlers still count as subscribers, so APICoroutine skips its error
            // alert and FailedRequest skips its connection dialog for analytics.
            req.OnRequestError += (obj) =>
            {
            };
            req.OnRequestFailed += (obj) =>
            {
            };
            SendAnalytic(req);
        }

        public static void SendAnalytic(AnalyticRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj, false);
        }


        /// <summary>
        /// Same as the enum overload: long.MinValue keeps customId out of the sent fields.
        /// </summary>
        public static void SendAnalytic(string tag)
        {
            SendAnalytic(tag, long.MinValue);
        }

        /// <summary>
        /// Mirrors the AnalyticDefinedTags overload, but puts a free-form string tag on a
        /// CustomeAnalyticRequest.
        /// </summary>
        public static void SendAnalytic(string tag, long customId)
        {
            CustomeAnalyticRequest req = new CustomeAnalyticRequest();
            req.Tag = tag;
            req.CustomID = customId;
            req.OnRequestBypassed += (obj) =>
            {
                Debug.Log("Bypassed Analytic: " + ((AnalyticRequest)obj).Tag);
            };
            req.OnRequestInvalid += (obj) =>
            {
                Debug.Log(string.Format("Invalid Data! Code: {0}\n{1}", obj.InvalidCode, obj.InvalidMessage));
            };

            req.OnRequestCompletion += (obj) =>
            {
                DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
                if (resp != null)
                {
                    if (resp.valid)
                    {
                        Debug.Log("Received confirmation for analytic " + ((AnalyticRequest)obj).Tag.ToString());
                    }
                    else
                    {
                        Debug.Log("Received failure for analytic " + ((AnalyticRequest)obj).Tag.ToString() + resp.message);
                    }
                }
                else
                {
                    Debug.LogError("Format of analytic response could not be detected!");
                }
            };
            // Empty handlers suppress the default error alert and the offline dialog, as in the
            // enum overload.
            req.OnRequestError += (obj) =>
            {
            };
            req.OnRequestFailed += (obj) =>
            {
            };
            SendAnalytic(req);
        }

        public static void SendAnalytic(CustomeAnalyticRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj, false);
        }

        #endregion
        #region Game

        public static void FindLevels(FindLevelRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void LeaderboardUpdate(LeaderboardRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        #endregion
        #region Publish

        public static void PublishMediaImage(PublishMediaImageRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void PublishLevel(PublishLevelRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void PublishAudience(PublishAudienceRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        /// <summary>
        /// Like the analytic calls, AppData passes false to MakeAPIRequest, unlike the other
        /// request wrappers.
        /// </summary>
        public static void AppData(AppDataRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj, false);
        }

        #endregion
        #region User

        public static void Login(LoginRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }
        public static void Login(LoginRequestEncoded obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void GetUserProfile(ProfileRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void LoginWFacebook(LoginWFacebookRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void Signup(SignupFullNameRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void Signup(SignupFullNameRequestEncoded obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }
        #endregion
        #region User-Relation

        public static void GetFBToken(GetFBTokenRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void GetFriendsList(GetFriendsRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void GetGroupsList(GetGroupsRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void RegisterApnsToken(RegisterApnsTokenRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void SearchUsers(SearchUsersRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void ConnectionGet(ConnectionGetRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void RequestFriend(RequestFriendRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void AddFriend(AddFriendRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void RejectFriend(RejectFriendRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void RemoveFriend(RemoveFriendRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void AcceptFriend(AcceptFriendRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void BlockAccount(BlockAccountRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void ConnectionAdd(ConnectionAddRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void FlagObject(FlagObjectRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void DeleteFlag(DeleteFlagRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        #endregion
        #region User-Update

        public static void ProfileEdit(ProfileEditRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }
        #endregion

        #region Group

        public static void GroupAdd(GroupAddRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void Invite(InviteGameRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void Invite(InviteMissionRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }
        #endregion

        #region Scoring

        public static void UpdateScore(ScoreUpdateRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        public static void UpdateTickets(TicketUpdateRequest obj)
        {
            APIHandler.Instance.MakeAPIRequest(obj);
        }

        #endregion
    }
    #endregion

    #region Base API Request

    /// <summary>
    /// Base for every endpoint request. Public properties carrying FieldData or BinaryData
    /// attributes become request fields, and the other attributes drive defaults, omission and
    /// validation.
    /// </summary>
    public class APIRequest
    {
        #region Static Values
        /// <summary>
        /// Shown by APICoroutine when a request fails, has no error handler and debug mode is off;
        /// in debug mode the raw response text is shown instead.
        /// </summary>
        private const string DEBUG_ALERT_TITLE = "Connection Error";
        private const string DEBUG_ALERT_MESSAGE = "Please make sure you have an active Internet connection and try again later.";
        private static bool TextureLock = false;

        #endregion
        #region Constructors
        public APIRequest() : this(RequestType.None) { }

        #endregion

        #region Internal Variables

        /// <summary>
        /// Backing value for URL; stays empty until the getter first builds it from Host and API.
        /// </summary>
        private string url = string.Empty;
        /// <summary>
        /// Used as a set of field names whose values must be URL-escaped; the byte value is never
        /// read.
        /// </summary>
        private Dictionary<string, byte> doURLEncoding = new Dictionary<string, byte>();
        /// <summary>
        /// Text fields collected by PrepareRequest or AddFieldData. They become the POST form or
        /// the GET query, and they are also the fields signed for POST.
        /// </summary>
        public Dictionary<string, object> WebFormTable = new Dictionary<string, object>();
        /// <summary>
        /// File fields for the POST form. They are not part of the signature and are ignored for
        /// GET requests.
        /// </summary>
        public Dictionary<string, BinaryData> WebFormBinaryTable = new Dictionary<string, BinaryData>();

        #endregion

        #region Usable Variables
        /// <summary>
        /// Selects the path in GenerateRequest: true builds a signed multipart POST, false appends
        /// the fields to the URL as a query string.
        /// </summary>
        public bool IsPost = true;

        #endregion

        #region Constructors
        /// <summary>
        /// SetDefaults runs first, so the assignments that follow override the attribute defaults;
        /// for example Version starts as "1.0" and is then replaced by the configured API version.
        /// </summary>
        public APIRequest(RequestType type)
        {
            requestType = type;

            SetDefaults();

            // Besides this instance, the static HOST and API_VERSION are overwritten on every
            // construction, so all later requests share the most recent settings.
            Host = APIHandler.Instance.AppSettings.HostMachine;
            HOST = APIHandler.Instance.AppSettings.HostMachine;
            GameType = MenuManager.Instance.AppSettings.GameType;
            AccountID = MenuManager.Instance.LoginAccountId;
            DeviceID = MenuManager.Instance.UniqueDeviceID;
            API_VERSION = MenuManager.Instance.AppSettings.apiVersion;
            Version = API_VERSION;
        }
        #endregion

        #region Register Handlers
        /// <summary>
        /// Holds the last host copied from app settings by a constructor; the initializer value
        /// only applies before any request is built.
        /// </summary>
        public static string HOST = "https://test.valtelor.example";

        /// <summary>
        /// Subclasses read this in Initialize to build versioned paths, e.g. "2.0" gives
        /// "/api/2.0/consumer/friend/accept".
        /// </summary>
        public static string API_VERSION = "2.0";

        public event Action<APIRequest> OnRequestCompletion; // Requires Instance Handling
        public event Action<APIRequest> OnRequestError; // Requires Instance Handling
        public event Action<APIRequest> OnRequestBegin; // No Handling required
        public event Action<APIRequest> OnRequestEnd; // No Handling required
        public event Action<APIRequest> OnRequestFailed; // No Handling required
        public event Action<APIRequest> OnRequestBypassed;
        public event Action<APIRequest> OnRequestInvalid;
        #endregion

        #region API Request Specific Variables, In reverse order to illustrate priority
        /// <summary>
        /// Subclasses override this to set API, RequiresValidIdentifier and IsPost. It should run
        /// before URL is first read, since the URL getter caches Host + API.
        /// </summary>
        public virtual void Initialize()
        {
        }
        /// <summary>
        /// Validate rejects a null device id through both Required and FieldRequiresValidation; an
        /// empty string passes here but fails HasValidID's device check.
        /// </summary>
        [Required]
        [FieldRequiresValidation(null)]
        [FieldData("deviceId")]
        public string DeviceID { get; set; }

        /// <summary>
        /// Sent only when non-zero: with Optional and IgnoreOnValues(0), an AccountID of 0 is
        /// dropped, while 42 is sent as accountId=42.
        /// </summary>
        [FieldData("accountId")]
        [Optional(0)]
        [IgnoreOnValues(0)]
        public long AccountID { get; set; }


        /// <summary>
        /// Validate rejects null and "" for this property.
        /// </summary>
        [FieldRequiresValidation(null, "")]
        [DefaultValue("1.0")]
        [Required]
        [FieldData("version")]
        public string Version { get; set; }

        [Required]
        [DefaultValue("")]
        [FieldData("gameType")]
        [FieldRequiresValidation(null, "")]
        public string GameType { get; set; }

        /// <summary>
        /// long.MinValue works as the "not set" marker: it is the default and the ignored value, so
        /// customId is sent only when a caller gives a real id.
        /// </summary>
        [DefaultValue(long.MinValue)]
        [FieldData("customId")]
        [Optional]
        [IgnoreOnValues(long.MinValue)]
        public long CustomID { get; set; }

        /// <summary>
        /// Has no IgnoreOnValues, so it is always sent, with the bool converted to 1 or 0 (the
        /// default false gives returnNulls=0).
        /// </summary>
        [FieldData("returnNulls")]
        [DefaultValue(false)]
        [Optional]
        public bool ReturnNulls { get; set; }

        /// <summary>
        /// The constructor replaces this default with the configured host machine.
        /// </summary>
        [DefaultValue("http://valtelor.example")]
        public string Host { get; set; }

        public string API { get; set; }


        private WWW WebRequest { get; set; }

        public Hashtable WebFormHeaders { get; set; }

        public string WebFormBody { get; private set; }


        public WWWForm WebForm { get; set; }

        /// <summary>
        /// The getter caches its first result. If API is still null at that moment, URL stays equal
        /// to Host until it is set explicitly.
        /// </summary>
        public string URL
        {
            get
            {
                if (string.IsNullOrEmpty(url))
                {
                    url = Host + API;
                }
                return url;
            }
            set
            {
                url = value;
            }
        }

        public bool RequiresValidIdentifier { get; set; }

        public object InternalData { get; set; }

        public object ExternalData { get; set; }

        /// <summary>
        /// True only after the WWW has finished and APICoroutine has cleared both handlers. A
        /// request with no completion or error handler counts as done as soon as the download ends.
        /// </summary>
        public bool IsDone
        {
            get
            {
                return RequestDone && OnRequestCompletion == null && OnRequestError == null;
            }
        }

        public bool RequestDone
        {
            get
            {
                return WebRequest.isDone;
            }
        }

        public bool ProcessingResponse { get; set; }
        public bool ResponseReady { get; set; }
        public RequestType requestType { get; set; }

        public bool HasError { get; set; }

        public string Response { get; set; }

        public Texture2D ResponseTexture { get; set; }

        /// <summary>
        /// Coroutine that copies the finished WWW result into Response, HasError and
        /// ResponseTexture. It sets ResponseReady last, and APICoroutine is polling for that flag.
        /// </summary>
        public IEnumerator ReadyResponse(object unused)
        {
            if (WebRequest == null)
            {
                Debug.Log("OMG wtf just happened... the WWW object is null!");
            }
            else if (!WebRequest.isDone)
            {
                Debug.Log("Sir, we have a problem...");
            }

            // Marks the response as being processed before the one-frame wait below.
            ProcessingResponse = true;
            yield return new WaitForEndOfFrame(); // wait until all fields are done processing

            // A non-null WWW error wins over any body: Response then holds the error text instead
            // of the server reply.
            if (WebRequest.error != null)
            { // if request has error, toggle error boolean
                Response = WebRequest.error; // and store error message in response
                HasError = true;
            }
            else
            { // if request completed
                // successfully, store data
                HasError = false;
                if (WebRequest.text != null)
                {
                    Response = WebRequest.text;
                }
                else
                {
                    Response = string.Empty; // this should never be null
                }

                Texture2D tex = WebRequest.texture;
                if (tex != null)
                {
                    if (!TextureLock)
                    {
                        TextureLock = true;
                        ResponseTexture = new Texture2D(tex.width,
                            tex.height,
                            tex.format,
                            false);
                        WebRequest.LoadImageIntoTexture(ResponseTexture);
                        TextureLock = false;
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    UnityEngine.Object.Destroy(tex);
                }
                else
                {
                    ResponseTexture = null;
                }
            }
            ResponseReady = true;
        }
        #endregion

        #region Variables Containing Invalid Reasons
        /// <summary>
        /// Set only through SetInvalidMessage, by the first failing check in Validate;
        /// InvalidRequest shows it together with InvalidMessage.
        /// </summary>
        public InvalidType InvalidCode { get; private set; }

        public string InvalidMessage { get; private set; }

        #endregion

        #region Super Handy Functions.

        /// <summary>
        /// Appends each item's ToString() to the caller's list, for later joining with
        /// ListToString.
        /// </summary>
        protected void AddParamsToList<T>(ref List<string> list, params T[] data)
        {
            foreach (T obj in data)
            {
                list.Add(obj.ToString());
            }
        }

        /// <summary>
        /// A non-empty value passed in wins; otherwise the list is comma-joined, e.g. an empty
        /// variable and ["3","7"] give "3,7".
        /// </summary>
        protected string ListToString(string variable, ref List<string> list)
        {
            string rVal = variable;
            if (string.IsNullOrEmpty(variable))
            {
                rVal = string.Join(",", list.ToArray());
            }

            return rVal;
        }

        /// <summary>
        /// Maps the raw Response text with LitJson. Any mapping exception is logged, and default(T)
        /// is returned, which is null for class types.
        /// </summary>
        public T GetResponse<T>()
        {
            T rVal = default(T);

            string response = Response;
            try
            {
                rVal = JsonMapper.ToObject<T>(response);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            return rVal;
        }

        /// <summary>
        /// Returns ExternalData cast to T, or default(T) when it is null or of another type.
        /// GetInternalData below works the same way.
        /// </summary>
        public T GetExternalData<T>()
        {
            T rVal = default(T);

            if (ExternalData is T)
            {
                rVal = (T)ExternalData;
            }

            return rVal;
        }

        public T GetInternalData<T>()
        {
            T rVal = default(T);

            if (InternalData is T)
            {
                rVal = (T)InternalData;
            }

            return rVal;
        }

        #region API Setup Functions

        #region API Generation Functions

        public void URLEncode(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }
            doURLEncoding[field] = 0;
        }

        /// <summary>
        /// Static predicate form of IsDone, handy for waiting until a request finishes.
        /// </summary>
        public static bool IsRequestDone(APIRequest request)
        {
            return request.IsDone;
        }

        /// <summary>
        /// A repeated field name overwrites the earlier value, so the last write wins.
        /// </summary>
        public void AddFieldData(string field, object data)
        {
            WebFormTable[field] = data;
        }


        /// <summary>
        /// A null mimeType keeps BinaryData's application/octet-stream default.
        /// </summary>
        public void AddBinaryData(string field, byte[] data, string fileName, string mimeType)
        {
            WebFormBinaryTable[field] = new BinaryData(data, fileName, mimeType);
        }

        #endregion

        /// <summary>
        /// Works on GetType(), so DefaultValue attributes on subclass properties are applied too;
        /// it runs inside the base constructor, before the subclass constructor body.
        /// </summary>
        protected void SetDefaults()
        {
            Type type = GetType();
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                if (Attribute.IsDefined(prop, typeof(DefaultValue)))
                {
                    DefaultValue df = (DefaultValue)Attribute.GetCustomAttribute(prop, typeof(DefaultValue));
                    prop.SetValue(this, df.Value, null);
                }
            }
        }
        #endregion

        #region API Functions
        /// <summary>
        /// Turns attributed public properties into WebFormTable and WebFormBinaryTable entries.
        /// Properties with no attributes are skipped, and properties whose attributes include
        /// neither FieldData nor BinaryData add nothing.
        /// </summary>
        public virtual void PrepareRequest()
        {
            // Loop through properties and for anything that have one of the custom attributes for WWW
            Type type = GetType();
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                object[] attrs = prop.GetCustomAttributes(true);
                if (attrs == null || attrs.Length == 0) // if no attributes, skip
                    continue;

                object data = prop.GetValue(this, null);

                if (Attribute.IsDefined(prop, typeof(FieldDataAttribute)))
                {
                    FieldDataAttribute fA = (FieldDataAttribute)Attribute.GetCustomAttribute(prop, typeof(FieldDataAttribute));
                    bool addToField = true;

                    // Omission needs both Optional and IgnoreOnValues; a property with Optional
                    // alone, such as NotifyFriend, is always sent.
                    if (Attribute.IsDefined(prop, typeof(Optional)) && Attribute.IsDefined(prop, typeof(IgnoreOnValues)))
                    { // if optional and has Ingore-on
                        IgnoreOnValues ioV = (IgnoreOnValues)Attribute.GetCustomAttribute(prop, typeof(IgnoreOnValues));
                        foreach (object val in ioV.IgnoreValues)
                        {
                            addToField &= (!data.Equals(val));
                        }
                    }

                    // The continue also skips the binary check below for this property.
                    if (!addToField) // if not optional or ignore, add to webform
                        continue;

                    // Booleans go to the server as 1 or 0 rather than True/False.
                    if (data is bool)
                        data = (bool)data ? 1 : 0;

                    AddFieldData(fA.FieldName, data);
                }

                if (Attribute.IsDefined(prop, typeof(BinaryDataAttribute)))
                {
                    BinaryDataAttribute bA = (BinaryDataAttribute)Attribute.GetCustomAttribute(prop, typeof(BinaryDataAttribute));
                    bool addToField = true;

                    if (Attribute.IsDefined(prop, typeof(Optional)) && Attribute.IsDefined(prop, typeof(IgnoreOnValues)))
                    { // if optional and has Ingore-on
                        IgnoreOnValues ioV = (IgnoreOnValues)Attribute.GetCustomAttribute(prop, typeof(IgnoreOnValues));
                        foreach (object val in ioV.IgnoreValues)
                        {
                            addToField &= (!data.Equals(val));
                        }
                    }

                    if (!addToField) // if not optional or ignore, add to webform
                        continue;

                    if (data is bool)
                        data = (bool)data ? 1 : 0;

                    AddBinaryData(bA.FieldName, (byte[])data, bA.FileName, bA.MIMEType);
                }
            }
        }

        /// <summary>
        /// Calls PrepareRequest, then creates the WWW, which starts the download. Field values are
        /// sent as their ToString() text, escaped only for names registered through URLEncode.
        /// </summary>
        public void GenerateRequest()
        {
            PrepareRequest();

            if (IsPost)
            {
                string url = URL;

                WebForm = new WWWForm();
                foreach (KeyValuePair<string, object> element in WebFormTable)
                {
                    string value = element.Value.ToString();
                    if (doURLEncoding.ContainsKey(element.Key))
                    {
                        value = WWW.EscapeURL(value);
                    }
                    WebForm.AddField(element.Key, value);
                }

                foreach (KeyValuePair<string, BinaryData> element in WebFormBinaryTable)
                {
                    BinaryData data = element.Value;
                    WebForm.AddBinaryData(element.Key, data.data, data.fileName, data.mimeType);
                }
                // The form body must exist before CreatePostHeaders, which copies WebForm.headers
                // to get the multipart Content-Type it signs.
                byte[] formData = WebForm.data;
                CreatePostHeaders();

                Debug.Log(url);
                WebRequest = new WWW(url, formData, WebFormHeaders);
            }
            else
            {
                string url = URL;
                // Pairs are joined in dictionary order with "&" after a "?", so the URL should not
                // already contain a query; binary fields are not sent on this path.
                if (WebFormTable.Count > 0)
                {
                    string prefix = "?";
                    List<string> parts = new List<string>();
                    foreach (KeyValuePair<string, object> element in WebFormTable)
                    {
                        string value = element.Value.ToString();
                        if (doURLEncoding.ContainsKey(element.Key))
                        {
                            value = WWW.EscapeURL(value);
                        }
                        parts.Add(string.Format("{0}={1}", element.Key, value));
                    }
                    string combined = string.Join("&", parts.ToArray());
                    url = string.Format("{0}{1}{2}", URL, prefix, combined);
                }
                Debug.Log(url);
                WebRequest = new WWW(url);
            }
        }

        /// <summary>
        /// Adds Timestamp, Application-Key and Signature headers to the form's own headers, so each
        /// POST carries an HMAC of its method, path, headers and text fields.
        /// </summary>
        private void CreatePostHeaders()
        {
            WebFormHeaders = new Hashtable(WebForm.headers);
            // Milliseconds since the Unix epoch in UTC, sent as a decimal string and signed along
            // with the body.
            long epochTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            WebFormHeaders.Add("Timestamp", epochTime.ToString());
            WebFormHeaders.Add("Application-Key", APIHandler.Instance.AppKey.ToString());
            String contentType = (String)WebFormHeaders["Content-Type"];

            // The format arguments are out of order so that the string reads Application-Key,
            // Content-Type, Timestamp, e.g.
            // "POST/api/2.0/consumer/friend/accept?Application-Key=K&Content-Type=C&Timestamp=T&".
            string unhashedSignature = string.Format("POST{0}?Application-Key={1}&Content-Type={3}&Timestamp={2}&", API, APIHandler.Instance.AppKey, epochTime, contentType);

            // An ordinal sort makes the field order independent of dictionary order, e.g.
            // accountId, deviceId, friendAccountId, gameType, notifyFriend, returnNulls, version.
            List<string> sortedByOridinal = new List<string>(WebFormTable.Keys);
            sortedByOridinal.Sort(string.CompareOrdinal);

            List<string> keyValuePairs = new List<string>();
            foreach (string s in sortedByOridinal)
            {
                string value = WebFormTable[s].ToString();
                if (doURLEncoding.ContainsKey(s))
                {
                    value = WWW.EscapeURL(value);
                }
                keyValuePairs.Add(string.Format("{0}={1}", s, value));

            }
            string combinedStringFields = string.Join("&", keyValuePairs.ToArray());
            unhashedSignature = string.Format("{0}{1}", unhashedSignature, combinedStringFields);
            // Signed with APIHandler.Instance.AppPrivateKey, so any change to a field, the path or
            // the headers changes the Signature.
            string signature = Sign(unhashedSignature, APIHandler.Instance.AppPrivateKey);
            WebFormHeaders.Add("Signature", signature);
        }
        #endregion

        #region Validation Checking
        /// <summary>
        /// Checks properties against their validation attributes and stops at the first failure,
        /// storing its InvalidType and message. It returns true when no check fails.
        /// </summary>
        public virtual bool Validate()
        {
            // Loop through all properties and check for some validation attributes. 
            Type type = GetType();
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                object[] attrs = prop.GetCustomAttributes(true);
                if (attrs == null || attrs.Length == 0)
                    continue;
                object data = prop.GetValue(this, null);
                foreach (object attr in attrs)
                {
                    // Required only rejects null, so on value-type properties such as long
                    // FriendAccountId it can never fail.
                    Required required = attr as Required;
                    if (required != null)
                    { // This is a required field, but we have no data
                        if (data == null)
                        {
                            SetInvalidMessage(InvalidType.REQUIRED_VALUE_NULL, string.Format("The required property {0} had a null value.", prop.Name));
                            return false;
                        }
                    }

                    // The secondary property must not hold any of InvalidValues. With checkValues
                    // null this applies always; otherwise it applies only while this property
                    // equals one of checkValues.
                    if (Attribute.IsDefined(prop, typeof(RequiresSecondarValidationAttribute)))
                    {
                        RequiresSecondarValidationAttribute secondA =
                            (RequiresSecondarValidationAttribute)Attribute.GetCustomAttribute(prop, typeof(RequiresSecondarValidationAttribute));
                        PropertyInfo secondary = type.GetProperty(secondA.secondaryProperty);

                        if (secondA.checkValues == null)
                        {
                            foreach (object obj in secondA.InvalidValues)
                            {
                                object check = secondary.GetValue(this, null);
                                if (check.Equals(obj))
                                {
                                    SetInvalidMessage(InvalidType.FIELD_SECONDARY_VALIDATION,
                                        string.Format("The property {0} requires validation of the property {1} which had a the value {2}",
                                        prop.Name,
                                        secondary.Name,
                                        check));
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            foreach (object check in secondA.checkValues)
                            {
                                if (data.Equals(check))
                                { // if check
                                    foreach (object obj in secondA.InvalidValues)
                                    {
                                        object check2 = secondary.GetValue(this, null);
                                        if (check2.Equals(obj))
                                        {
                                            SetInvalidMessage(InvalidType.FIELD_SECONDARY_VALIDATION,
                                                string.Format("The property {0} requires validation of the property {1} which had a the value {2}",
                                                prop.Name,
                                                secondary.Name,
                                                check2));
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // A null value fails first with FIELD_VALIDATION_NULL, then any match in
                    // InvalidValues fails with FIELD_VALIDATION_VALUE, e.g. Version "" under
                    // FieldRequiresValidation(null, "").
                    FieldRequiresValidation fieldV = attr as FieldRequiresValidation;
                    if (fieldV != null)
                    { // Skip if the variable does not validation
                        if (data == null)
                        {
                            SetInvalidMessage(InvalidType.FIELD_VALIDATION_NULL,
                            string.Format("The property {0} requires validation and had a null value", prop.Name));
                            return false;
                        }
                        foreach (object obj in fieldV.InvalidValues)
                        {
                            if (data.Equals(obj))
                            {
                                SetInvalidMessage(InvalidType.FIELD_VALIDATION_VALUE,
                                    string.Format("The property {0} requires validation and had a the value {1}", prop.Name, data)
                                );
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uses &amp;= rather than early returns, so Validate always runs and InvalidCode and
        /// InvalidMessage are refreshed even when the ID or URL check already failed.
        /// </summary>
        public bool IsValid()
        {
            bool rVal = true;

            if (RequiresValidIdentifier)
            {
                rVal &= HasValidID();
            }
            rVal &= HasValidURL();

            rVal &= Validate();

            return rVal;
        }

        /// <summary>
        /// Either identifier is enough: a non-empty DeviceID or an AccountID above zero.
        /// </summary>
        public virtual bool HasValidID()
        {
            return !string.IsNullOrEmpty(DeviceID)
            | AccountID > 0;
        }

        private bool HasValidURL()
        {
            return !string.IsNullOrEmpty(URL);
        }

        /**
         * @brief Set the invalid reason
         */
        private void SetInvalidMessage(InvalidType type, string message)
        {
            InvalidCode = type;
            InvalidMessage = message;
        }

        #endregion

        #region End Of Request Functions

        /// <summary>
        /// Polls every frame until ReadyResponse sets ResponseReady, then raises completion or
        /// error once. When there is no error handler, it shows the raw response in debug mode and
        /// a generic connection message otherwise.
        /// </summary>
        public IEnumerator APICoroutine(object meh)
        {
            while (!ResponseReady)
            {
                yield return new WaitForEndOfFrame();
            }
            try
            {
                if (!HasError)
                {
                    if (OnRequestCompletion != null)
                    {
                        OnRequestCompletion(this);
                    }
                }
                else
                {
                    if (OnRequestError != null)
                    {
                        OnRequestError(this);
                    }
                    else if (MenuManager.Instance.AppSettings.debugMode)
                    {
                        DialogManager.Instance.ShowAlert("Error", this.Response);
                    }
                    else
                    {
                        DialogManager.Instance.ShowAlert(DEBUG_ALERT_TITLE, DEBUG_ALERT_MESSAGE);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            // Clearing both events is what makes IsDone true and keeps a second run from raising
            // them again.
            OnRequestCompletion = null;
            OnRequestError = null;
        }

        /// <summary>
        /// Raises OnRequestBegin once, then drops its subscribers; EndRequest and BypassedRequest
        /// follow the same raise-then-clear pattern.
        /// </summary>
        public void BeginRequest()
        {
            if (OnRequestBegin != null)
            {
                OnRequestBegin(this);
            }
            OnRequestBegin = null;
        }

        public void EndRequest()
        {
            if (OnRequestEnd != null)
            {
                OnRequestEnd(this);
            }
            OnRequestEnd = null;
        }

        /// <summary>
        /// Without a subscriber, a "not connected" dialog is shown instead. Subscribers are cleared
        /// afterwards, so a repeated call falls back to the dialog.
        /// </summary>
        public void FailedRequest()
        {
            if (OnRequestFailed != null)
            {
                OnRequestFailed(this);
            }
            else
            {
                DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
            }
            OnRequestFailed = null;
        }

        public void BypassedRequest()
        {
            if (OnRequestBypassed != null)
            {
                OnRequestBypassed(this);
            }
            OnRequestBypassed = null;
        }

        /// <summary>
        /// Without a subscriber, the stored InvalidCode and InvalidMessage are shown in a dialog.
        /// </summary>
        public void InvalidRequest()
        {
            if (OnRequestInvalid != null)
            {
                OnRequestInvalid(this);
            }
            else
            {
                DialogManager.Instance.ShowAlert("Invalid Data", string.Format("Code: {0}\n{1}", InvalidCode, InvalidMessage));
            }
            OnRequestInvalid = null;
        }

        /// <summary>
        /// HMAC-SHA1 over the UTF-8 bytes of the text, keyed with the UTF-8 bytes of keyString. The
        /// 20-byte hash is returned as Base64, which is 28 characters.
        /// </summary>
        public static String Sign(String url, String keyString)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            String text = keyString;
            byte[] key = encoding.GetBytes(text);
            byte[] code = encoding.GetBytes(url);


            using (System.Security.Cryptography.HMACSHA1 hashMaker = new System.Security.Cryptography.HMACSHA1(key))
            {
                byte[] hash = hashMaker.ComputeHash(code);
                return Convert.ToBase64String(hash);
            }
        }

        #endregion
        #endregion
    }

    #region Helper Classes
    /// <summary>
    /// Holds one file part for a multipart form; fileName and mimeType are passed to
    /// WWWForm.AddBinaryData as they are.
    /// </summary>
    public class BinaryData
    {
        public byte[] data;
        public string fileName;
        public string mimeType = "application/octet-stream";

        public BinaryData(byte[] data, string fileName, string mimeType)
        {
            this.data = data;
            this.fileName = fileName;
            if (mimeType != null)
            {
                this.mimeType = mimeType;
            }
        }
    }
    #endregion

    #endregion

    #region Friends Functions

    /// <summary>
    /// Accept friend request request.
    /// </summary>
    public class AcceptFriendRequest : APIRequest
    {
        #region Constructors
        /// <summary>
        /// Defaults the friend id to 0.
        /// </summary>
        public AcceptFriendRequest() : this(0) { }

        public AcceptFriendRequest(long accountId) : base(RequestType.None)
        {
            FriendAccountId = accountId;
        }
        #endregion

        #region API Setup Functions
        /// <summary>
        /// The path follows API_VERSION, and a valid device or account id is required before
        /// IsValid passes.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/consumer/friend/accept", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        /// <summary>
        /// Always sent, including the 0 set by the parameterless constructor.
        /// </summary>
        [FieldData("friendAccountId")]
        [Required]
        public long FriendAccountId { get; set; }

        /// <summary>
        /// Optional parameter to send a push notification to the accepted friend.
        /// Defaults to FALSE.
        /// </summary>
        [Optional]
        [FieldData("notifyFriend")]
        public bool NotifyFriend { get; set; }
        #endregion
    }

    /// <summary>
    /// Friend Add request.
    /// </summary>
    public class AddFriendRequest : APIRequest
    {
        #region Constructors
        /// <summary>
        /// Defaults the friend id to 0.
        /// </summary>
        public AddFriendRequest() : this(0) { }

        public AddFriendRequest(long accountId) : base(RequestType.None)
        {
            FriendAccountId = accountId;
        }
        #endregion

        #region API Setup Functions
        /// <summary>
        /// Unlike AcceptFriendRequest, this path is a fixed string and does not change with
        /// API_VERSION.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            API = "/api/1-1-0/consumer/friend/add";
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [FieldData("friendAccountId")]
        [Required]
        public long FriendAccountId { get; set; }

        /// <summary>
        /// Optional parameter to send a push notification to the proposed friend.
        /// Defaults to FALSE.
        /// </summary>
        [Optional]
        [FieldData("notifyFriend")]
        public bool NotifyFriend { get; set; }
        #endregion
    }
    #endregion
}
