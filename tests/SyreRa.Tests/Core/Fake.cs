/*
 * Provides a reflection-based test double built on DispatchProxy. Create makes a proxy that
 * implements T and is itself the Fake, so one object serves both as the implementation handed to
 * code under test (Object) and as the holder of handlers and recorded calls. Every call is logged
 * in Calls and then answered by a handler registered under the method's name, or else by a default
 * value.
 */
using System.Reflection;

namespace SyreRa.Tests.Core;

/// <summary>
/// A test double of any interface: members answer through the handlers given by name (default
/// otherwise), and every call is recorded.
/// </summary>
public class Fake<T> : DispatchProxy where T : class
{
    /// <summary>
    /// Handlers are keyed by method name only, so overloads share one handler, and a property
    /// getter must be registered as "get_" followed by its name.
    /// </summary>
    private readonly Dictionary<string, Func<object[], object>> _handlers = [];
    public List<(string Name, object[] Args)> Calls { get; } = [];
    public T Object { get; private set; }

    public static Fake<T> Create()
    {
        var proxy = DispatchProxy.Create<T, Fake<T>>();
        // DispatchProxy.Create returns an instance of Fake<T> typed as T; the cast through object
        // reaches the fake's own members.
        var fake = (Fake<T>)(object)proxy;
        fake.Object = proxy;
        return fake;
    }

    public Fake<T> On(string name, Func<object[], object> handler)
    {
        _handlers[name] = handler;
        return this;
    }

    public Fake<T> Returns(string name, object value) => On(name, _ => value);

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        // The call is recorded before the handler runs, so a call whose handler throws is still
        // logged.
        Calls.Add((targetMethod.Name, args));
        if (_handlers.TryGetValue(targetMethod.Name, out var handler))
            return handler(args);

        // Defaults are chosen by return type: Task gives a completed task, Task<X> a completed
        // task holding default(X), other value types their default instance, and void or reference
        // types null.
        var type = targetMethod.ReturnType;
        if (type == typeof(Task)) return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()[0])
                .Invoke(null, [type.GetGenericArguments()[0].IsValueType ? Activator.CreateInstance(type.GetGenericArguments()[0]) : null]);
        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
