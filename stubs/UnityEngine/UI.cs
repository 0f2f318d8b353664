// Stand-in for the engine's UI components (UnityEngine.UI): Text, Image and Button keep what is set on them;
// a button's listeners run when it is clicked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : ICopied
        {
            List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }

            /// <summary>A copy whose listeners aimed at copied components are aimed at the copies.</summary>
            object ICopied.CopyWith(Func<object, object> remap) => new ButtonClickedEvent
            {
                listeners = listeners.Select(l => l.Target is Object target && remap(target) != (object)target
                    ? (Action)Delegate.CreateDelegate(typeof(Action), remap(target), l.Method)
                    : l).ToList()
            };
        }
    }
}
