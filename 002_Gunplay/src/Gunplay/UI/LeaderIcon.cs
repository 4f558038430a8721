/*
 * Leader portrait icon; through ImageIcon.SetIndex, index 4 loads "Image/Leader/UI_President05".
 */
namespace Gunplay.UI
{
    public class LeaderIcon : ImageIcon
    {
        protected override string GetPathName()
        {
            return "Image/Leader/";
        }


        protected override string GetImageName(int pIndex)
        {
            return "UI_President" + (pIndex + 1).ToString("D2");
        }
    }
}
