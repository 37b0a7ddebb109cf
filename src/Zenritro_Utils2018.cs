/*
 * Static helpers that call into an Android Java class through AndroidJavaClass to show toasts,
 * check installed packages, schedule local notifications and open a promo-code dialog.
 * StartLocalNotifications also credits coins carried by a pending notification and reschedules
 * three reminders.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Threading;

public class Zenritro_Utils2018 : MonoBehaviour
{
	public static string gameName = "Game 2018";
	public static string promoCode1="happy_2"; //Happy new Year
	public static string promoCode2="levels_4";  //An Additional 4 levels
	public static string promoCode3="bribevia393_3";
	private void Start ()
	{

	}

    /// <summary>
    /// Tester-only messages reach the device only when GameConfigs2018.isTester is set; every
    /// message is logged either way.
    /// </summary>
    public static void jarToast(string msgg,bool fortester=false)
	{
        if (!fortester)
        {
            jarclass("showUnityMsg", msgg);
        }
        else if (GameConfigs2018.isTester)
        {
            jarclass("showUnityMsg", msgg);
        }
		Debug.Log("jartoast=" + msgg);
	}
	public static void jarclass(string method, string msgg)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
        jc.CallStatic(method, msgg);
        jc.Dispose();
		Debug.Log("JarClass Method=" + method + " LogMsg=" + msgg);
	}
    public static bool isGameInstalled(string gamePackageID)
    {
        AndroidJavaClass jc;
        jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
        string result = jc.CallStatic<string>("isInstalled", gamePackageID);
        // The Java side answers with a string, and only the exact text "true" counts as installed.
        if (result == "true")
            return true;
        else
            return false;
    }
    static void createLocalNotif(string message, string Titlee, long timeInMSecs)
    {
        AndroidJavaClass jc;
        jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
        jc.CallStatic("createLocalNotification", message, Titlee, timeInMSecs);
    }

////////////////////////Local notifications..

    public static string[] localNotifList;
    public static void StartLocalNotifications()
    {
        string result;
        AndroidJavaClass jc;
        jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
        result=jc.CallStatic<string>("getLocalNotifValues");
        if (result != null)
        {
            // The first run of digits becomes the coin amount, so "reward 250 coins" gives 250.
            // Text without digits yields an empty match, TryParse leaves 0 and nothing is
            // credited.
            if(result.Length>1)
            {
                string extractnumk = Regex.Match(result , @"\d+").Value;
                int parsecoins=0;
                int.TryParse(extractnumk, out parsecoins);
                if (parsecoins > 0)
                {
                    Debug.Log("coins#######" + parsecoins);
                    GameConfigs2018.mee.SendMessage("AddCoinsCallBack",parsecoins);
                }
                
            }
        }
        // Existing notifications are cancelled before new ones are set for 1, 2 and 3 days ahead;
        // 86400000 ms is 24 hours, and 259200000 still fits in an int. Random.Range(0, 3) picks
        // index 0, 1 or 2, so localNotifList needs at least three entries first.
        jc.CallStatic("CancleAllLocalNotifs");
        createLocalNotif(localNotifList[UnityEngine.Random.Range(0, 3)] + gameName, gameName, 86400000 * 1);//24 hours
        createLocalNotif(localNotifList[UnityEngine.Random.Range(0, 3)] + gameName, gameName, 86400000 * 2);//48 hours
        createLocalNotif(localNotifList[UnityEngine.Random.Range(0, 3)] + gameName, gameName, 86400000 * 3);//72 hours
    }
    public string LocalIPAddress()
    {
        string IP = string.Empty;
        return IP;
    }

    public static void ShowEditorAlert(string msg)
    {
    }




    public static void usePromoCode(string message)
    {
        Debug.Log("-->> promo is=" + promoCode1);
        AndroidJavaClass jc;
        jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
        jc.CallStatic("showPromoCode", message,"xyzzyx");
    }


    //////////////////Threading:////////////////
    public static void StartBelowWithTread()
    {
        Thread thr = new Thread(new ThreadStart(ListenThread));
        // A foreground thread keeps the process alive until ListenThread finishes.
        thr.IsBackground = false;
        thr.Start();
    }
    public static void ListenThread()
    {
        // A thread that Unity did not create must attach to the Java VM before making JNI calls
        // and detach before it ends.
        AndroidJNI.AttachCurrentThread();
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", "some_string");
        int hash_code = javaString.Call<int>("hashCode");
        Debug.Log(hash_code);
        AndroidJNI.DetachCurrentThread();
    }
}
