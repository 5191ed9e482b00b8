/*
 * ExitPanel is a singleton quit dialog. FlashData hides the battle panel and shows the view, close
 * reverses that, and exit calls Application.Quit.
 */
using DG.Tweening;
using UnityEngine;

public class ExitPanel : MonoBehaviour
{
    public GameObject view;
    public UIButton exitBut;
    public UIButton closeBut;

    static ExitPanel instance;
    public static ExitPanel Instance()
    {
        return instance;
    }

    private void Awake()
    {
        // Only the first instance is stored; later ones are ignored by Instance().
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        EventDelegate.Add(exitBut.onClick, delegate ()
        {
            OnExit();
        });

        EventDelegate.Add(closeBut.onClick, delegate ()
        {
            OnClose();
        });
    }

    void OnExit()
    {
        Application.Quit();
    }

    void OnClose()
    {
        view.gameObject.SetActive(false);
        BattlePanel.Instance().Show(true);
    }

    public void FlashData()
    {
        BattlePanel.Instance().Show(false);
        view.gameObject.SetActive(true);

    }

    void Update()
    {

    }
}
