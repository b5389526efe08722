/*
 * A lazily created singleton that applies a quality level to QualitySettings and records it
 * together with the mode that chose it. The level comes either from a caller or from the system
 * memory size. It can also add an FPS counter to the scene and set the target frame rate.
 */
using System;
using Telvano.Debugging;
using UnityEngine;

namespace Telvano.TelvanoCore.Quality
{
    public class QualitySystem
    {
        public Quality CurrentQuality;
        public Mode CurrentMode;

        private FPSCounter m_fpsCounter;

        private static QualitySystem m_instance;

        public static QualitySystem Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new QualitySystem();
                }
                return m_instance;
            }
        }

        public void SetQuality(Quality quality, Mode mode)
        {
            QualitySettings.SetQualityLevel((int)quality);
            CurrentQuality = quality;
            CurrentMode = mode;
            Debugger.Log("QUALITY", quality + " (" + mode + ")");
        }

        /// <summary>
        /// One level per GB of memory: VeryLow under 1 GB, Ultra from 6 GB.
        /// </summary>
        public void AutoConfigureQuality()
        {
            // systemMemorySize is in megabytes, so 3584 MB divides to 3 (Good), and the clamp caps
            // 8192 MB at 6 (Ultra).
            int level = Math.Clamp(SystemInfo.systemMemorySize / 1024, (int)Quality.VeryLow, (int)Quality.Ultra);
            SetQuality((Quality)level, Mode.Auto);
        }

        public void ShowFPS()
        {
            // This is Unity's object check, so a counter whose object was destroyed is replaced by
            // a new one.
            if (!m_fpsCounter)
            {
                m_fpsCounter = new GameObject("FPSCounter").AddComponent<FPSCounter>();
            }
        }

        public void SetFPS(int fps)
        {
            Application.targetFrameRate = fps;
            Debugger.Log("QUALITY", "Target " + fps + " FPS");
        }
    }
}
