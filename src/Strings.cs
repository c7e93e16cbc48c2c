using System.Text;

public class Strings : MonoSingleton<Strings>
{
    public string[] INAPP_PRODUCT_NAME = { "g_heart_3000", "g_heart_5000", "g_heart_9900", "g_magic_package_9900", "g_magic_package_5500" };

    public string[] INAPP_PRODUCT_ADJUST = { "h3k7pa", "h5k2qb", "h9k9rc", "m9k9sd", "m5k5te" };

    public string PLUS_SKINSHIP_COUNT_GOLD = "300";

    StringBuilder mBuilder = new StringBuilder();

    /// <summary>
    /// The one shared builder, emptied at each call.
    /// </summary>
    public StringBuilder sbBuilder()
    {
        mBuilder.Length = 0;
        return mBuilder;
    }
}
