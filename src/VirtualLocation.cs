/*
 * Shows the player's virtual location panel, reached as a singleton. It holds the network address,
 * agent name, avatar and title. SetAvatar hides the avatar, loads the image asynchronously and
 * publishes the URL to the player's Photon properties and, when in a room, to the room. Show and
 * Hide are used by PlayerNotification so the two panels take turns on screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using DG.Tweening;

public class VirtualLocation : MonoBehaviour
{
	private static VirtualLocation instance;

	public Text networkAddress;
	public Text networkUser;
	public Text userTitle;
	public RawImage icon;
	public RawImage titleIcon;
	public AudioSource audioSrc;

	public CanvasFader fader;


    public RawImage avatar;
 		private Texture2D avatarTexture;
    public CanvasFader titleIconFader;

    public static VirtualLocation GetInstance(){
			return instance;
		}

		void Start()
		{
			instance = this;
		}

		public void RefreshStatus()
		{
    }

		public void SetLocation(TurbineC2Network n){
			if (n != null) {
				// A null network is displayed as localhost. Both branches show the agent name in
				// upper case.
				networkAddress.text = "[ "+n.GetProxy()+" ]";
				networkUser.text = PlayerController.GetInstance().agentName.ToUpper();
			} else {
				networkAddress.text = "[ localhost ]";
				networkUser.text = PlayerController.GetInstance().agentName.ToUpper();
			}
		}

		public void ShowProfile(){
			OS.GetInstance ().ShowProfile ();
		}

		public void FadeIn(float delay = 0){
			fader.FadeIn (delay, 2);
		}

		public void Show(){
			fader.FadeIn (0);
		}

		public void Hide(){
			fader.FadeOut ();
		}

    public void ShowTitle(string title){
        // Kills any earlier blink before starting a new one. Five 0.05 s Yoyo loops end on the
        // fade-to-1 leg, so the title stays visible after about 0.25 s.
        DOTween.Kill (this.userTitle);
        this.userTitle.text = title;
        this.userTitle.DOFade (1,0.05f).SetLoops(5, LoopType.Yoyo);
    }

    public void ShowTitleImg(Texture img){
				if (img != null) {
	        titleIcon.texture = img;
	        titleIconFader.FadeIn ();
				}
    }

    public void SetAvatar(string a){
        // The avatar stays hidden until OnAvatarLoaded fades it in with the new texture.
        avatar.GetComponent<CanvasFader>().Hide();
        MediaLoader.GetInstance().GetImage(a, new MediaLoaderImageComplete(this.OnAvatarLoaded), new MediaLoaderError(this.OnAvatarError), false);

				ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable ();
				// Stored under "avatarUrl" on the local Photon player, so other clients can read
				// the avatar URL.
				properties.Add ("avatarUrl", a);
				PhotonNetwork.player.SetCustomProperties (properties, null,true);

				if (PhotonController.GetInstance ().isInRoom) {
					PhotonController.GetInstance ().ShareChangeAvatar (a, PhotonNetwork.player.NickName);
				}
    }

    private void OnAvatarLoaded(Texture2D t){
        // Stored even when the avatar image is gone, so GetAvatar still returns the loaded
        // texture.
        avatarTexture = t;

				if(avatar != null){
						avatar.texture = avatarTexture;
        		avatar.GetComponent<CanvasFader> ().FadeIn ();
				}
    }

    private void OnAvatarError(string e){
        Debug.LogError(e);
    }

    public Texture2D GetAvatar(){
         return avatarTexture;
    }

    public Sprite GetTitleIcon(){
			if (titleIcon.texture != null) {
				Texture2D t = titleIcon.texture as Texture2D;
				// The sprite covers the whole texture, with a centered pivot and 100 pixels per
				// unit.
				return Sprite.Create (t, new Rect (0, 0, t.width, t.height), new Vector2 (0.5f, 0.5f), 100.0f);
			}else{
				return null;
			}
    }
}
