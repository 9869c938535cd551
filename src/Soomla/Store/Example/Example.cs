/*
 * Opens the store example window when the scene starts.
 */
using UnityEngine;

namespace Soomla.Store.Example
{
    /**
     * This simple behavior simply activates the store example window.
     */
    public class Example : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            ExampleWindow.OpenWindow();
        }
    }
}
