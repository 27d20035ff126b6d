// Stand-in for the iTween tweening library. The game only names its ease types (to pass to its own
// menu helper).
public class iTween
{
    public enum EaseType
    {
        punch
    }
}
