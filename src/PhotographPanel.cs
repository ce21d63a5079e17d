/*
 * Presents a screenshot with a short photo effect. OnInit copies the sprite from the scene's
 * ShotImg object. OnOpen plays the photo sound and fades the white overlay out over 0.3 s.
 * ShowScreenShot then shrinks the picture to 0.65 scale while moving it 0.6 units up, and
 * ShowButton reveals BackBtn when the scale tween ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
    public class PhotographPanel : PanelLogic
    {
        GameObject BackBtn;
        GameObject ShareImg;
        GameObject white;
        Camera UICamera;
        GameObject MaleRoot;
        GameObject FemaleRoot;

        public PhotographPanel() :
            base("PhotographPanel")
        { }
        protected override void OnInit()
        {
            BackBtn = gameObject.FindChild("BackBtn");
            white = gameObject.FindChild("white");
            UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
            ShareImg = gameObject.FindChild("content");
            ShareImg.GetComponent<Image>().sprite = GameObject.Find("ShotImg").GetComponent<Image>().sprite;
        }
        protected override void OnOpen(object[] showParams)
        {
            base.OnOpen(showParams);
            // With any show parameter, Back just hides this panel; without one, Back returns to
            // MainPanel and stays hidden until the animation ends.
            if (showParams.Length>0)
            {
                BindButton("ShareBtn", () => Share());
                BindButton("BackBtn", HideSelf);
            }
            else
            {
                BindButton("ShareBtn", () => Share());
                BindButton("BackBtn", () => Back());
                BackBtn.SetActive(false);
            }
            SoundManager.Play(SoundManager.SoundType.photo);
            white.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(ShowScreenShot).SetEase(Ease.Linear);
        }
        
        private void ShowScreenShot()
        {      
            // The later SetEase call takes effect, so the scale uses InCubic.
            ShareImg.transform.DOScale(.65f, .5f).
            SetEase(Ease.Linear).SetEase(Ease.InCubic).
            OnComplete(ShowButton);
            // Keeps the current x, raises y by 0.6 and sets z to 10.
            ShareImg.transform.DOMove(new Vector3(ShareImg.transform.position.x,ShareImg.transform.position.y+.6f,10), .5f);
        }
        private void ShowButton()
        {            
            BackBtn.SetActive(true);
        }
        protected override void OnClose(bool pushSelf)
        {
        }
        void Back()
        {

            UIManager.CreatePanel<MainPanel>();
            HideSelf();
        }
        void Share()
        {
        }
    }
