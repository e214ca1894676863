// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): current is the first enabled one (added in
// OnEnable, removed in OnDisable); the selected object, changed with deselect/select events sent through
// ExecuteEvents. Pointer and navigation input is the host's: it calls ExecuteEvents itself.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();
        private GameObject currentSelected;

        public static EventSystem current
        {
            get { return systems.FirstOrDefault(s => s != null); }
        }

        public GameObject currentSelectedGameObject
        {
            get { return currentSelected; }
        }

        internal bool alreadySelecting { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            alreadySelecting = true;
            if (selected != currentSelected)
            {
                ExecuteEvents.Execute(currentSelected, pointer, ExecuteEvents.deselectHandler);
                currentSelected = selected;
                ExecuteEvents.Execute(currentSelected, pointer, ExecuteEvents.selectHandler);
            }
            alreadySelecting = false;
        }

        /// <summary>Forgets the live event systems and selectables (StandIn.Reset).</summary>
        internal static void Reset()
        {
            systems.Clear();
            Selectable.live.Clear();
        }
    }
}
