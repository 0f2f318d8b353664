using UnityEngine;

public class Invite : MonoBehaviour {

    public void PlayRewardVideo()
    {
        Ads.main.PlayRewardVideo();
        Ads.todo = 0;
    }

    public void Cancel()
    {
        GameController.main.PlayButtonSound();
        gameObject.SetActive(false);
    }

}
