using AdNetwork;

public class ADManager {
    static ADManager instance;
    public static ADManager Instance() {
        if (instance == null) {
            instance = new ADManager();
        }
        return instance;
    }

    /// <summary>
    /// num 0 is a weapon upgrade and 1 a continue, both handed to CockInfoPanel; a larger num is
    /// the coins a watched video gives.
    /// </summary>
    public void ShowRewardAd(int num) {
        RewardedVideo.Show(delegate (bool success)
        {
            if (num <= 1) {
                CockInfoPanel.Instance().OnRewardedForAD(success);
            } else if (success) {
                GameManager.Instance().coinNum += num;
            }
        });
    }
}
