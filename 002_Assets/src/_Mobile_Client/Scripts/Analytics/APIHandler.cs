using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Globalization;
using Valtelor;

public class APIHandler : MonoBehaviour
{
	// Public Variables
	public	ApplicationSettings	AppSettings;
	public	string	AppKey = string.Empty;
	public	string	AppPrivateKey = string.Empty;

	public	bool	DebugOffline = false;
	public	float	rotationSpeed = 1.0f;

	public long taskCounter = 0; //use this for debugging task queue
	public KeyCode	ToggleOfflineKeyCode = KeyCode.F11;
	// Private Variables
	// APIs in Queue
	List<Valtelor.APIRequest>	apiList = new List<Valtelor.APIRequest>();
	List<Valtelor.APIRequest> apiListQueued = new List<Valtelor.APIRequest> ();
	private object queueLock;

	// Bypass API for debugging
	public static RequestType BypassRequest;

	private static APIHandler instance = null;

	public static APIHandler Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Keeps one instance across scenes; a later duplicate destroys its own GameObject before
	/// registering anything.
	/// </summary>
	void Awake() {
		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			return;
		} else {
			instance = this;
		}

	

		queueLock = new object ();

		//register importers for jsonmapper
		JsonMapper.RegisterImporter <int, long> ((input) => {
			return (long) input;
		});

		// Empty strings and unparsable text both import as 0; InvariantCulture makes "1.5" parse
		// the same under any locale.
		JsonMapper.RegisterImporter<string, double>((input) => {
			double result = 0;
			string value = input;
			if( string.IsNullOrEmpty(value) ){
				return result;
			}
			double.TryParse(value, NumberStyles.Any , CultureInfo.InvariantCulture, out result );
			return result;
		});

		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Input.GetKeyDown( ToggleOfflineKeyCode ) )
			DebugOffline = !DebugOffline;

		// Check if any of the APIs are done
		List<Valtelor.APIRequest>	tempList = new List<Valtelor.APIRequest>(apiList);
		foreach(Valtelor.APIRequest request in tempList)
		{

			if(request.IsDone){

				//notify that the request has completed
				request.EndRequest();
			}
			if( request.RequestDone &&  !request.ProcessingResponse )
			{
				StartCoroutine(request.ReadyResponse (null));
			}
		}
		// Finished requests are dropped before queued ones are added, so new requests are first
		// checked on the next frame.
		apiList.RemoveAll( Valtelor.APIRequest.IsRequestDone );
		AddRequests ();
	}


	public void MakeAPIRequest( Valtelor.APIRequest request )
	{
		MakeAPIRequest (request, false);
	}

	/// <summary>
	/// Only queues the request under the lock; it is initialized and sent from the main thread in a
	/// later Update.
	/// </summary>
	public void MakeAPIRequest(Valtelor.APIRequest request, bool threadRequest)
	{
		lock (queueLock) {
			apiListQueued.Add (request);
		}
	}

	void ValidateAndExecuteRequest(Valtelor.APIRequest request, bool threadRequest)
	{
		//validate 
		if( !request.IsValid() ){
			//this populates the error property with info we will call this callback so we don't pollute the request object
			request.InvalidRequest();
			return;
		}
		
		// Check for bypass
		bool bypassRequest = ((request.requestType & BypassRequest) != 0) ? true : false;
		
		// See if we should bypass this particular request
		if( bypassRequest )
		{
			request.BypassedRequest();
		}
		else if( HasInternetConnection )
		{
			// initial request begin event
			request.BeginRequest ();
			request.GenerateRequest ();

			//put request into the list, the list will be eval'd in update
			apiList.Add (request);
			StartCoroutine (request.APICoroutine (null));
		}
		else
		{
			request.FailedRequest ();
		}
	}

	// Initializes and executes every queued request.
	void AddRequests ()
	{
		lock (queueLock) {
			List<Valtelor.APIRequest> temp = new List<Valtelor.APIRequest> (apiListQueued);
			foreach (Valtelor.APIRequest request in temp) {
				request.Initialize ();
				ValidateAndExecuteRequest (request, false);
			}

			apiListQueued.Clear ();
		}
	}
	
	// Check for network connection
	public bool HasInternetConnection
	{
		get{
			// DebugOffline, toggled with ToggleOfflineKeyCode, forces the offline branch even when
			// the network is reachable.
			return ( (Application.internetReachability != NetworkReachability.NotReachable) && !DebugOffline ) ? true : false;
		}
	}
}
