/*
 * Material row: name and description string IDs and an icon.
 */
namespace Gunplay.Data
{
	public class MaterialData
	{
		public string ID { get; set; }
        public int Name { get; set; }
        public int Description { get; set; }
        public string Icon { get; set; }
	}
}
