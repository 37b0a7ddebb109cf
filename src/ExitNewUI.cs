/*
 * Shows a quit-confirmation or more-games panel with two promotional images, each opening its link
 * when tapped. Start keeps the portrait or landscape panel according to
 * GameConfigs2018.isLandScapeGame and points the current image and panel fields at it, so it must
 * run before ONorOff or setImagesAndData. loadAllExitImages parses the remote exitimages entry and
 * downloads each image in a coroutine into allExitImagesAndlinks. ONorOff, called on the back key
 * or with fromMoregamesButton set, shows the first two entries and then shuffles the list for the
 * next showing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using System.Collections.Generic;

/// <summary>
/// Pairs a downloaded sprite with the link opened when it is tapped.
/// </summary>
public class exitImageDetails
{
    public Sprite myImg;
    public string myLink;
    public exitImageDetails(Sprite mg, string linkk)
    {
        myImg = mg;
        myLink = linkk;
    }

}
public class ExitNewUI : MonoBehaviour
{
    public Image portrateImg;
    public Image landscape;
    public Image img1;
    public Image img2;
    public Image img3;
    public Image img4;
    Image currentImg1;
    Image currentImg2;

    public List<exitImageDetails> allExitImagesAndlinks = new List<exitImageDetails>();
    string linktoExit1;
    string linktoExit2;
    Image currentPanel;
    [SerializeField]
    Text headLineP;
    [SerializeField]
    Text headLineL;
    [SerializeField]
    Button btnYP;
    [SerializeField]
    Button btnNP;
    [SerializeField]
    Button btnYL;
    [SerializeField]
    Button btnNL;

    [SerializeField]
    Button mgCloseP;

    [SerializeField]
    Button mgCloseL;
    int counter=0;
    /// <summary>
    /// Static handle assigned in Awake; the last instance to wake holds it.
    /// </summary>
    public static ExitNewUI mee;

    void Awake()
    {
        mee = this;
    }

    void Start()
    {
        gameObject.SetActive(true);
        if (GameConfigs2018.isLandScapeGame==false)
        {
            portrateImg.gameObject.SetActive(false);
            landscape.gameObject.SetActive(false);
            // Destroying the Image component of the unused orientation leaves its GameObject in
            // place but hidden.
            Destroy(landscape);
            currentImg1 = img1;
            currentImg2 = img2;
            currentPanel = portrateImg;
            Debug.Log("Destroyed LandScape..!");
        }
        else
        {
            landscape.gameObject.SetActive(false);
            portrateImg.gameObject.SetActive(false);
            Destroy(portrateImg);
            currentImg1 = img3;
            currentImg2 = img4;
            currentPanel = landscape;
        }
            
    }

    public void setImagesAndData(Sprite texture1, Sprite texture2, string linkto1, string linkto2)
    {
            linktoExit1 = linkto1;
            linktoExit2 = linkto2;
            currentImg1.sprite =texture1;
            currentImg2.sprite = texture2;
    }

    public void OnClickImg1()
    {
        Debug.Log("OnClickImg1=" + linktoExit1);
        Application.OpenURL(linktoExit1);
    }
    public void OnClickImg2()
    {
        Debug.Log("OnClickImg2=" + linktoExit2);
        Application.OpenURL(linktoExit2);
    }

    public void OnNoClick()
    {
        Debug.Log("OnNoClick=" + linktoExit2);
        currentPanel.gameObject.SetActive(false);
    }

    public void OnYesClick()
    {
        Debug.Log("OnYesClick=");
        Application.Quit();
    }


    public void ONorOff(bool fromMoregamesButton=false)
    {
        // Works as a toggle: an open panel is simply closed.
        if (currentPanel.gameObject.activeInHierarchy)
        {
            currentPanel.gameObject.SetActive(false);
        }
        else
        {
            Sprite img1temp=null;
            Sprite img2temp = null;
            string linkk1 = string.Empty;
            string linkk2 = string.Empty;
            Debug.Log("show it..!" + allExitImagesAndlinks.Count);
            Debug.Log("allExitImagesAndlinks.Count=" + allExitImagesAndlinks.Count);
            // Only the first two entries are kept, since each slot is filled once. With one entry
            // the second image stays null; with none, both images are null and both links are
            // empty.
            for (int i = 0; i < allExitImagesAndlinks.Count; i++)
            {
                
                if (img1temp == null)
                {
                    img1temp = allExitImagesAndlinks[i].myImg;
                    linkk1 = allExitImagesAndlinks[i].myLink;
                }
                else if (img2temp == null)
                {
                    img2temp = allExitImagesAndlinks[i].myImg;
                    linkk2 = allExitImagesAndlinks[i].myLink;
                }
            }
            setImagesAndData(img1temp, img2temp, linkk1, linkk2);
            currentPanel.gameObject.SetActive(true);

            // The shuffle runs after the pair is displayed, so it only changes which entries the
            // next opening shows.
            allExitImagesAndlinks = allExitImagesAndlinks.OrderBy(x => UnityEngine.Random.value).ToList();

            // More-games mode hides the yes/no buttons of the active orientation and shows both
            // close buttons. Quit mode restores the buttons and both headlines.
            if (fromMoregamesButton)
            {
                if (GameConfigs2018.isLandScapeGame)
                {
                    btnNL.gameObject.SetActive(false);
                    btnYL.gameObject.SetActive(false);
                    headLineL.text = "More games";
                }
                else
                {
                    btnNP.gameObject.SetActive(false);
                    btnYP.gameObject.SetActive(false);
                    headLineP.text = "More games";
                }
                mgCloseL.gameObject.SetActive(true);
                mgCloseP.gameObject.SetActive(true);
            }
            else
            {
                if (GameConfigs2018.isLandScapeGame)
                {
                    btnNL.gameObject.SetActive(true);
                    btnYL.gameObject.SetActive(true);
                }
                else
                {
                    btnNP.gameObject.SetActive(true);
                    btnYP.gameObject.SetActive(true);
                }
                headLineL.text = "Do you want to Quit?";
                headLineP.text = "Do You want to Quit?";
                mgCloseL.gameObject.SetActive(false);
                mgCloseP.gameObject.SetActive(false);
                
            }
        }
    }

    /// <summary>
    /// Unity reports the Android back button as Escape, so pressing back toggles the panel in quit
    /// mode.
    /// </summary>
    void Update()
    {
        // android back was pressed
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("BAck Click..!");
            ONorOff(); // call your method
        }
    }

    //Load more games...


    #region getAllImagesForExit..

    public void loadAllExitImages()
    {
        getallImagesForExit();

    }

    void getallImagesForExit()
    {
       
        // The value "false" means no exit images are configured; otherwise the entry is split into
        // sets by SetsSeps and each set into fields by Seps.
        if (GameConfigs2018.finalDataDictionary["exitimages"] != "false")
        {
            string[] getAllSets = GameConfigs2018.finalDataDictionary["exitimages"].Split(GameConfigs2018.SetsSeps, StringSplitOptions.RemoveEmptyEntries);
            Debug.Log(GameConfigs2018.finalDataDictionary["exitimages"]);
            for (int i = 0; i < getAllSets.Length; i++)
            {
                string[] splitbySep = getAllSets[i].Split(GameConfigs2018.Seps, StringSplitOptions.RemoveEmptyEntries);
                // A set needs at least three fields: the second is the image URL and the third the
                // link, while the first is not used. Downloads run side by side, so the list
                // follows completion order rather than set order.
                if (splitbySep.Length > 2)
                {
                    Debug.Log("Cloud exitimages count=" + allExitImagesAndlinks.Count+ " getAllSets="+ getAllSets.Length);
                    StartCoroutine(LoadImageForPopup(splitbySep[1], splitbySep[2]));
                }
            }
        }
    }

    IEnumerator LoadImageForPopup(string imgg, string linkto)
    {
        WWW ww = new WWW(imgg);

        yield return ww;

        if (ww.error == null)
        {
            // The sprite covers the whole texture with its pivot at the bottom-left; failed
            // downloads are logged and skipped.
            allExitImagesAndlinks.Add(new exitImageDetails(Sprite.Create(ww.texture, new Rect(0, 0, ww.texture.width, ww.texture.height), new Vector2(0, 0)), linkto));
            Debug.Log("all Images in exitimages="+ allExitImagesAndlinks.Count+" linkto="+ linkto);
        }
        else
        {
            Debug.Log("Not Loaded.." + imgg + " reson=" + ww.error);

        }
        ww.Dispose();

    }
    #endregion



    #region buttonclickfunction
    public void goto1()
    {
        Debug.Log("linkto1" + linktoExit1);
        // Links of two characters or fewer, such as the empty string left by an unfilled slot, are
        // not opened. OnClickImg1 and OnClickImg2 skip this check.
        if (linktoExit1.Length>2)
        {
            Application.OpenURL(linktoExit1);
        }
    }

    public void goto2()
    {
        Debug.Log("linkto2" + linktoExit2);
        if (linktoExit2.Length > 2)
        {
            Application.OpenURL(linktoExit2);
        }
    }

    #endregion
}
