// Stand-in for the ad service, not the service itself: it keeps what the game asked of it and shows no ad.
public class ADControl
{
    static ADControl instance;

    public static ADControl getInstance()
    {
        if (instance == null)
        {
            instance = new ADControl();
        }
        return instance;
    }

    public bool IsCanShowRest;
    public bool IsShow;
    public string screen_asked;

    public void ShowTableScreenEnum(string screen)
    {
        screen_asked = screen;
    }
}
