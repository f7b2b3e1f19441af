/*
 * Sends usage records to a Bmob backend through the BmobUnity component on the same object. On the
 * first start where the PLATFORM_ID preference is missing, it uploads one PlatformInfo row with
 * the configured platform. On every application quit it uploads a usr_log row with the platform
 * and the device id. Both uploads go through addData2Table, whose callback only prints the
 * outcome.
 */
using UnityEngine;
using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.response;

public class GameStatistics : MonoBehaviour {
	BmobUnity bmobUnity;
	
	public enum PlatformType
	{
		ALI = 101,
		COMMON=102,
		KUAIYOUXI = 103,
        HUANWANG = 104,
	}
	/// <summary>
	/// The enum value is sent as the platform id number.
	/// </summary>
	public PlatformType nowPlatform = PlatformType.ALI;
	private const string PLATFORM_ID = "PLATFORM_ID";
	
	const string APPNAME = "ENEMYATTACK";
	string UsrActiveTABLENAME = "usr_log";
	string ApkActive_TABLENAME = "PlatformInfo";

	// Use this for initialization
	void Start () {
		// Keeps this object across scene loads so OnApplicationQuit still runs here.
		DontDestroyOnLoad(this);
		bmobUnity = this.gameObject.GetComponent<BmobUnity>();

        if(!PlayerPrefs.HasKey(PLATFORM_ID)) {
            // The key is set before the upload is attempted, so later starts skip this branch
            // whatever the upload's outcome.
            PlayerPrefs.SetString(PLATFORM_ID,PLATFORM_ID);
    		ActiveInfo mActiveInfo = new ActiveInfo();
    		BmobInt platformId = new BmobInt((int)nowPlatform);
    		mActiveInfo.platform_id = platformId.Get();
    		addData2Table(ApkActive_TABLENAME, mActiveInfo);
        }
	}
    // Update is called once per frame
    void Update ()
    {

    }

	void OnApplicationQuit() {
		print ("----------- enter OnApplicationQuit ----------");
		
		UserInfo mLogInfo = new UserInfo();
		BmobInt platformId = new BmobInt((int)nowPlatform);
		mLogInfo.platformId = platformId.Get();
		mLogInfo.device_id = SystemInfo.deviceUniqueIdentifier;
		addData2Table(UsrActiveTABLENAME, mLogInfo);

		print ("----------- Leave OnApplicationQuit ----------");
	}

	void addData2Table(string tableName, BmobTable data){
		// The create call is asynchronous; the callback receives either the created row's response
		// or an exception.
		bmobUnity.Create(tableName, data, (CreateCallbackData resp, BmobException exception) => {		
            if (exception != null) {
                print("保存失败, 失败原因为： " + exception.Message);
            } else {
                print("保存成功, @" + resp.createdAt);
            }            
		});
	}

	
}
