// Stand-in for Unity's navigation, UI and event modules, which can't be had here, written from what
// the scripts in src/ call. The agent walks straight to its destination: there is no navigation mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        private Vector3 destination;
        private bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        private void Update()
        {
            Vector3 way = destination - transform.position;
            float reach = speed * Engine.Step;
            if (hasDestination)
            {
                transform.position = way.magnitude <= reach ? destination : transform.position + way * (reach / way.magnitude);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

// Named by `using` in src/; nothing in them is called.
namespace UnityEngine.Events
{
}

namespace TMPro
{
}
