// Stand-in for the Unity engine's UI and TextMesh Pro, which can't be had here: buttons keep
// whether they are interactable and their click listeners; texts and input fields keep their text.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { listeners.ForEach(call => call()); }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
        public string text = "";
    }
}
