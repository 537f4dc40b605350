// Stand-in for StrangeIoC's injection binder: bindings from one or more types (and an optional
// name) to a class, a singleton or a value; [Inject] members are filled from them and then
// [PostConstruct] methods run. A singleton is stored before it is injected, so singletons may
// inject each other. CrossContext() shares a binding with every context of the same root.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinder
    {
        IInjectionBinding Bind<T>();

        T GetInstance<T>();
    }

    public interface IInjectionBinding
    {
        IInjectionBinding Bind<T>();

        IInjectionBinding To<T>();

        IInjectionBinding ToSingleton();

        IInjectionBinding ToValue(object value);

        IInjectionBinding ToName(object name);

        IInjectionBinding CrossContext();
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        private readonly InjectionBinder binder;
        internal readonly List<Type> keys = new List<Type>();
        internal Type concrete;
        internal object name;
        internal bool singleton;
        internal bool hasValue;
        internal object value;

        internal InjectionBinding(InjectionBinder binder)
        {
            this.binder = binder;
        }

        public IInjectionBinding Bind<T>()
        {
            keys.Add(typeof(T));
            return this;
        }

        public IInjectionBinding To<T>()
        {
            concrete = typeof(T);
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            singleton = true;
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            this.value = value;
            hasValue = true;
            return this;
        }

        public IInjectionBinding ToName(object name)
        {
            this.name = name;
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            binder.root.crossContextBindings.Add(this);
            return this;
        }

        internal bool Matches(Type type, object wanted)
        {
            return keys.Contains(type) && Equals(name, wanted);
        }

        // The binder asking builds the object, so a singleton keeps the injections of the context
        // that first needed it.
        internal object Resolve(InjectionBinder asking)
        {
            if (hasValue)
            {
                return value;
            }
            Type type = concrete ?? keys[0];
            if (type.IsAbstract)
            {
                throw new InvalidOperationException("Injection: " + type + " is bound to no class");
            }
            // This stub builds the object only through its parameterless constructor. StrangeIoC
            // can pick a constructor and inject that constructor's parameters.
            object made = Activator.CreateInstance(type, true);
            if (singleton)
            {
                value = made;
                hasValue = true;
            }
            asking.Inject(made);
            return made;
        }
    }

    public class InjectionBinder : IInjectionBinder
    {
        private readonly List<InjectionBinding> bindings = new List<InjectionBinding>();
        internal readonly List<InjectionBinding> crossContextBindings = new List<InjectionBinding>();
        internal readonly InjectionBinder root;

        // root: the first context's binder, whose cross-context bindings this one shares.
        public InjectionBinder(InjectionBinder root)
        {
            this.root = root ?? this;
        }

        public IInjectionBinding Bind<T>()
        {
            InjectionBinding binding = new InjectionBinding(this);
            binding.Bind<T>();
            bindings.Add(binding);
            return binding;
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null);
        }

        // Own bindings first, then the shared cross-context ones; a later binding wins.
        public object GetInstance(Type type, object name)
        {
            InjectionBinding found = Find(bindings, type, name) ?? Find(root.crossContextBindings, type, name);
            if (found == null)
            {
                // In this stub a missing binding throws InvalidOperationException, where
                // StrangeIoC throws its own InjectionException.
                throw new InvalidOperationException("Injection: nothing bound to " + type + (name == null ? "" : " named " + name));
            }
            return found.Resolve(this);
        }

        public void Inject(object target)
        {
            Inject(target, null);
        }

        // extra: values for unnamed injections of these types (a mediator's view).
        public void Inject(object target, IDictionary<Type, object> extra)
        {
            InjectionPoints points = InjectionPoints.Of(target.GetType());
            for (int i = 0; i < points.members.Count; i++)
            {
                MemberInfo member = points.members[i];
                object name = points.names[i];
                PropertyInfo property = member as PropertyInfo;
                Type type = property != null ? property.PropertyType : ((FieldInfo)member).FieldType;
                object value;
                if (name != null || extra == null || !extra.TryGetValue(type, out value))
                {
                    value = GetInstance(type, name);
                }
                if (property != null)
                {
                    property.SetValue(target, value);
                }
                else
                {
                    ((FieldInfo)member).SetValue(target, value);
                }
            }
            foreach (MethodInfo method in points.postConstructs)
            {
                method.Invoke(target, null);
            }
        }

        private static InjectionBinding Find(List<InjectionBinding> list, Type type, object name)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Matches(type, name))
                {
                    return list[i];
                }
            }
            return null;
        }
    }

    // The [Inject] members (of every base class too) and [PostConstruct] methods of a type.
    internal sealed class InjectionPoints
    {
        private static readonly ConcurrentDictionary<Type, InjectionPoints> cache = new ConcurrentDictionary<Type, InjectionPoints>();
        internal readonly List<MemberInfo> members = new List<MemberInfo>();
        internal readonly List<object> names = new List<object>();
        internal readonly List<MethodInfo> postConstructs = new List<MethodInfo>();

        private InjectionPoints(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type level = type; level != null && level != typeof(object); level = level.BaseType)
            {
                foreach (MemberInfo member in level.GetMembers(flags))
                {
                    InjectAttribute inject = member.GetCustomAttribute<InjectAttribute>(false);
                    if (inject != null && (member is PropertyInfo || member is FieldInfo))
                    {
                        members.Add(member);
                        names.Add(inject.name);
                    }
                }
            }
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.IsDefined(typeof(PostConstructAttribute), true) && method.GetParameters().Length == 0)
                {
                    postConstructs.Add(method);
                }
            }
        }

        internal static InjectionPoints Of(Type type)
        {
            return cache.GetOrAdd(type, t => new InjectionPoints(t));
        }
    }
}
