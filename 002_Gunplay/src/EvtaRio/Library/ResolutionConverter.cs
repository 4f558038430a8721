/*
 * Sits on a camera and makes it render into a frame buffer of the chosen resolution: HD is
 * 1280x720, None is half the screen size. Other cameras can draw into the same buffer
 * (m_FrameBuffer).
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class ResolutionConverter : MonoBehaviour
    {
        public enum Resolution
        {
            None,
            HD,
        }

        private const int HD_WIDTH = 1280;
        private const int HD_HEIGHT = 720;
        private const int DEPTH_BITS = 24;

        public Resolution m_Resolution;
        public RenderTexture m_FrameBuffer;

        private void Awake()
        {
            Apply(m_Resolution);
        }

        public void Apply(Resolution pResolution)
        {
            m_Resolution = pResolution;
            m_FrameBuffer = (pResolution == Resolution.HD)
                ? new RenderTexture(HD_WIDTH, HD_HEIGHT, DEPTH_BITS)
                : new RenderTexture(Screen.width / 2, Screen.height / 2, DEPTH_BITS);
            GetComponent<Camera>().SetTargetBuffers(m_FrameBuffer.colorBuffer, m_FrameBuffer.depthBuffer);
        }
    }
}
