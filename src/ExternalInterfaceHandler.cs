public enum eEXTERNAL_REQ_TYPE
{
	Show_Banner_Top_Ads,
	Show_FullScreen_Ads,
	RateApplication,
	Send_Score,
	Show_Score,
	ShareScore,
	InAppNonConsumable,
	ApplicationQuit
}

public delegate void ExternalRequestCallback(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus);

/// <summary>
/// The single way to the phone's native side (ads, rating, scores, share, store, quitting). The
/// status that comes back goes to the callback, when there is one.
/// </summary>
public class ExternalInterfaceHandler 
{
	#region Private Declarations
	private static ExternalInterfaceHandler mInstance;
	#endregion
	
	#region Public Methods
	public static ExternalInterfaceHandler Instance
	{
		get
		{
			if(mInstance == null)
				mInstance = new ExternalInterfaceHandler();
			return mInstance;
		}
	}
	
	public void SendRequest(eEXTERNAL_REQ_TYPE reqType, string requestedId, ExternalRequestCallback callback)
	{
		string receivedStatus = NativeSide.Send(reqType.ToString(),requestedId);
		if(callback != null)
			callback(reqType,requestedId,receivedStatus);
	}
	#endregion
}
