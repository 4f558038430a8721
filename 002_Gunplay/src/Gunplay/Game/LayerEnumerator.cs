/*
 * A set of layer indices kept as a bit mask: layer holds one bit per layer (0 clears the set).
 */
namespace Gunplay.Game
{
    public class LayerEnumerator
    {
        public int layer;

        public void AddLayer(int pLayerIndex)
        {
            layer |= 1 << pLayerIndex;
        }

        public bool Contains(byte pLayerIndex)
        {
            return (layer & (1 << pLayerIndex)) != 0;
        }
    }
}
