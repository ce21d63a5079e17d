/*
 * Keeps references to item-tip panel objects, swaps the sprites on their Image components, and
 * deactivates Stuff and Stuff4 when a tip is hidden. Awake registers the component as the static
 * instance, so other code reaches it through StuffTip.instance once the scene object has awoken.
 */
using UnityEngine;

using UnityEngine.UI;
public class StuffTip : MonoBehaviour
{
    public GameObject Stuff;
    public GameObject Stuff1;
    public GameObject Stuff2;
    public GameObject Stuff3;
    public GameObject Stuff4;
    public GameObject StuffOnly;
	public static StuffTip instance;

	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

	void Start()
	{
		
	}


	// Update is called once per frame
	void Update ()
    {

	}

    //道具使用提示界面显示
    public void StuffTipShow()
    {
		Debug.Log("显示StuffTip");
    }

    //道具使用提示界面显示
    public void StuffOnlyTipShow()
    {
		Debug.Log("显示StuffOnlyTip");
    }

    //道具使用提示界面隐藏
    public void StuffTipHide()
    {
		Debug.Log("隐藏StuffTip");
        // Both hide methods turn off the same two objects, Stuff and Stuff4.
        Stuff.SetActive(false);
		Stuff4.SetActive (false);
    }

    //道具使用提示界面隐藏
    public void StuffTipOnlyHide()
    {
		Debug.Log("隐藏StuffTipOnly");
		Stuff.SetActive(false);
		Stuff4.SetActive (false);
    }

    //道具界面全部隐藏
    public void StuffHideAll()
    {
    }

    //修改Stuff对应图片
    public void SetStuff_Sprite(Sprite sprite1, Sprite sprite2, Sprite sprite3)
    {
        Debug.Log("修改Stuff图片");
        // Each setter fetches the Image with GetComponent on every call, so each target object
        // must carry an Image component.
        Stuff1.GetComponent<Image>().sprite = sprite1;
        Stuff2.GetComponent<Image>().sprite = sprite2;
        Stuff3.GetComponent<Image>().sprite = sprite3;
    }

    //修改Stuff对应图片
    public void SetStuff1_Sprite(Sprite sprite)
    {
        
        Debug.Log("修改Stuff1图片");
        Stuff1.GetComponent<Image>().sprite = sprite;
    }

    //修改Stuff对应图片
    public void SetStuff2_Sprite( Sprite sprite)
    {
        Debug.Log("修改Stuff2图片");
        Stuff2.GetComponent<Image>().sprite = sprite;
    }

    //修改Stuff对应图片
    public void SetStuff3_Sprite(Sprite sprite)
    {
        Debug.Log("修改Stuff3图片");
        Stuff3.GetComponent<Image>().sprite = sprite;
    }


    //修改Stuff对应图片
    public void SetStuffOnly_Sprite(Sprite sprite)
    {
        Debug.Log("修改StuffOnly图片");
        StuffOnly.GetComponent<Image>().sprite = sprite;
    }

}
