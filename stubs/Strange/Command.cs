// Stand-in for StrangeIoC's command binder and commands: an event key bound to command classes,
// run in parallel (default) or in sequence (the next starts when the previous ends; a Retain()ed
// command ends at its Release(); Fail() stops the sequence), optionally Once. Each run makes fresh,
// injected commands.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinder
    {
        ICommandBinding Bind(object key);

        void Unbind(object key);
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>();

        ICommandBinding InSequence();

        ICommandBinding InParallel();

        ICommandBinding Once();
    }
}

namespace strange.extensions.command.impl
{
    public abstract class Command
    {
        internal bool retained;
        internal bool executing;
        internal bool failed;
        internal Action onDone;

        public ICommandBinder commandBinder { get; set; }

        public abstract void Execute();

        public void Retain()
        {
            retained = true;
        }

        // Ends a retained command; in a sequence the next command starts (after Execute returns,
        // if released during it). Releasing a command that isn't retained does nothing.
        public void Release()
        {
            if (!retained)
            {
                return;
            }
            retained = false;
            if (!executing)
            {
                Action done = onDone;
                onDone = null;
                done?.Invoke();
            }
        }

        // Ends the command and stops the rest of its sequence.
        public void Fail()
        {
            failed = true;
            retained = false;
            onDone = null;
        }
    }

    public abstract class EventCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public IEvent evt { get; set; }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly object key;
        internal readonly List<Type> commands = new List<Type>();
        internal bool sequence;
        internal bool once;

        internal CommandBinding(object key)
        {
            this.key = key;
        }

        public ICommandBinding To<T>()
        {
            commands.Add(typeof(T));
            return this;
        }

        public ICommandBinding InSequence()
        {
            sequence = true;
            return this;
        }

        public ICommandBinding InParallel()
        {
            sequence = false;
            return this;
        }

        public ICommandBinding Once()
        {
            once = true;
            return this;
        }
    }

    public class CommandBinder : ICommandBinder
    {
        private readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();
        private readonly InjectionBinder injector;

        public CommandBinder(InjectionBinder injector)
        {
            this.injector = injector;
        }

        // A new binding replaces an earlier one for the same key.
        public ICommandBinding Bind(object key)
        {
            CommandBinding binding = new CommandBinding(key);
            bindings[key] = binding;
            return binding;
        }

        public void Unbind(object key)
        {
            bindings.Remove(key);
        }

        // Runs the commands bound to the event's key; a Once binding is removed as it starts.
        public void Trigger(IEvent evt)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(evt.type, out binding))
            {
                return;
            }
            if (binding.once)
            {
                bindings.Remove(binding.key);
            }
            Run(binding, evt, 0);
        }

        private void Run(CommandBinding binding, IEvent evt, int index)
        {
            for (; index < binding.commands.Count; index++)
            {
                Command command = (Command)Activator.CreateInstance(binding.commands[index], true);
                command.commandBinder = this;
                if (command is EventCommand eventCommand)
                {
                    eventCommand.evt = evt;
                }
                injector.Inject(command);
                if (binding.sequence)
                {
                    int next = index + 1;
                    command.onDone = () => Run(binding, evt, next);
                }
                command.executing = true;
                try
                {
                    command.Execute();
                }
                finally
                {
                    command.executing = false;
                }
                if ((command.retained || command.failed) && binding.sequence)
                {
                    return;
                }
                command.onDone = null;
            }
        }
    }
}
