// Stand-in for Unity's UnityEngine objects, which can't be had here: game objects, components and
// transforms, written from what the scripts in src/ and the example call. Positions are world
// positions; a parent only groups its children.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object counts as false, as in Unity.
        public static implicit operator bool(Object exists)
        {
            return exists != null && !exists.destroyed;
        }

        // Copies the original's components with their serialized fields (public or [SerializeField]).
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(false);
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = copy.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(clone, field.GetValue(component));
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        public static void Destroy(GameObject gameObject)
        {
            gameObject.SetActive(false);
            gameObject.destroyed = true;
            Engine.objects.Remove(gameObject);
            Engine.components.RemoveAll(c => c.gameObject == gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get { return active; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.attachedTo = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        // While the host builds a scene only the flag changes; the engine wakes the scene afterwards.
        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            active = value;
            if (!Engine.loading)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                {
                    if (value)
                    {
                        Engine.Enable(behaviour);
                    }
                    else
                    {
                        Engine.Disable(behaviour);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject attachedTo;

        public GameObject gameObject { get { return attachedTo; } }
        public Transform transform { get { return attachedTo.transform; } }
        public string tag { get { return attachedTo.tag; } }

        public T GetComponent<T>()
        {
            return attachedTo.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return attachedTo.components.OfType<T>()
                .Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>()))
                .ToArray();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // Turns the forward axis (z) toward the target: yaw about y, then pitch about x.
        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            double yaw = Math.Atan2(direction.x, direction.z);
            double pitch = -Math.Atan2(direction.y, Math.Sqrt(direction.x * direction.x + direction.z * direction.z));
            rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get { return Engine.components.OfType<Camera>().FirstOrDefault(camera => camera.gameObject.activeSelf); }
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    // Overlaps are tested as spheres of this radius around the object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
