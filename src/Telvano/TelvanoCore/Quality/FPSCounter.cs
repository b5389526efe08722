using System;
using Telvano.Debugging;
using UnityEngine;

namespace Telvano.TelvanoCore.Quality
{
    /// <summary>
    /// Counts frames over unscaled time and logs the frames per second of each second.
    /// </summary>
    public class FPSCounter : MonoBehaviour
    {
        private int m_frames;
        private float m_time;

        private void Update()
        {
            m_frames++;
            m_time += Time.unscaledDeltaTime;
            if (m_time >= 1f)
            {
                Debugger.Log("FPS", Math.Round(m_frames / m_time) + " FPS");
                m_frames = 0;
                m_time = 0f;
            }
        }
    }
}
