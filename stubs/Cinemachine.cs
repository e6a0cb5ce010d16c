// Stand-in for Cinemachine: virtual cameras that own their pipeline stages (made on first use and kept) and the noise profiles those stages use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    /// <summary>A camera the scene switches on and off; its stages are copied with it when it is instantiated.</summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        List<CinemachineComponentBase> pipeline = new List<CinemachineComponentBase>();

        /// <summary>The camera's stage of type T, added the first time it is asked for.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            foreach (CinemachineComponentBase stage in pipeline)
            {
                if (stage is T found) { return found; }
            }
            T added = new T();
            pipeline.Add(added);
            return added;
        }
    }

    /// <summary>One stage of a virtual camera's pipeline.</summary>
    [Serializable]
    public abstract class CinemachineComponentBase
    {
    }

    /// <summary>The noise stage: shakes the camera by the profile it holds (none means still).</summary>
    [Serializable]
    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public NoiseSettings m_NoiseProfile;
    }

    /// <summary>A noise profile asset, shared by the cameras that use it.</summary>
    public class NoiseSettings : UnityEngine.Object
    {
    }
}
