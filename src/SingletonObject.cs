/*
 * Keeps one object per singletonName across scene loads. The first Awake for a name registers its
 * object and marks it not to be destroyed on load. Any later object with that name destroys
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingletonObject : MonoBehaviour {
    static Dictionary<string,SingletonObject> _singletons = new Dictionary<string, SingletonObject> ();
    public string singletonName;

    void Awake ()
    {
        if (_singletons.ContainsKey (singletonName)) {
            Destroy (gameObject);
        } else {
            _singletons [singletonName] = this;
            DontDestroyOnLoad (gameObject);
        }
        
    }
}
