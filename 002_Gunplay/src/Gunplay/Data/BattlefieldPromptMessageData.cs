/*
 * Prompt message row holding a description string ID and a code for its parameter type.
 */
namespace Gunplay.Data
{
	public class BattlefieldPromptMessageData
	{
        public string ID { get; set; }
        public int Description { get; set; }
        public int DescriptionParameterType { get; set; }
	}
}
