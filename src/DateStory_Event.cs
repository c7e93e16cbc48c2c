public class DateStory_Event : iGoSingleTone<DateStory_Event>
{
    public UILabel uLabelSkinShipCount;

    int mSkinShipCount = 0;

    public void chargeSkinShipCount()
    {
        mSkinShipCount++;
        uLabelSkinShipCount.text = mSkinShipCount.ToString();
    }
}
