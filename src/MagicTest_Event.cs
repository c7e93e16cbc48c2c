public class MagicTest_Event : EventManager
{
    public static bool mMagicTestFlag = false;

    public static int mEpisodeNo = 0;
}
