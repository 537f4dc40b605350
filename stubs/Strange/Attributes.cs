// Stand-in for StrangeIoC's injection attributes: [Inject] / [Inject(name)] mark a property or
// field to be filled by the context's injection binder, [PostConstruct] a method run after it.
// They live in the global namespace, as the game uses them without a using.
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }

    public InjectAttribute(object name)
    {
        this.name = name;
    }

    public object name { get; }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstructAttribute : Attribute
{
}

namespace strange.extensions.implicitBind.api
{
    // Stand-in for StrangeIoC's implicit binding API, which the game only names in a using; this
    // marker exists so the namespace does.
    public interface IImplicitBinder
    {
    }
}
