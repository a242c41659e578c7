using UnityEngine;

namespace Renvetra.Core.Managers
{
    /// <summary>
    /// One object kept across scene loads, found in the scene or else created, that managers add
    /// themselves to.
    /// </summary>
    public class PersistentObject : MonoBehaviour
    {
        private static PersistentObject _instance;
        public static PersistentObject Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<PersistentObject>();

                    if (_instance == null)
                    {
                        GameObject go = new GameObject("PersistentObject");
                        _instance = go.AddComponent<PersistentObject>();
                    }

                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }
    }
}
