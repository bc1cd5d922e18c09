// Stand-in for UniRx (UniRx, UniRx.Triggers): EveryUpdate emits once a frame, Where filters,
// Subscribe takes an action, AddTo ends a subscription when its object is destroyed,
// OnPointerDownAsObservable emits when the touch goes down on that object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx
{
    internal class Stream<T> : IObservable<T>
    {
        private Func<Action<T>, IDisposable> subscribe;

        public Stream(Func<Action<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer.OnNext);
        }

        internal IDisposable Subscribe(Action<T> on_next)
        {
            return subscribe(on_next);
        }
    }

    internal class Observer<T> : IObserver<T>
    {
        public Action<T> on_next;

        public void OnNext(T value) { on_next(value); }
        /// <summary>
        /// Errors are dropped here; in UniRx, Subscribe given only an onNext action rethrows any
        /// error the source sends.
        /// </summary>
        public void OnError(Exception error) { }
        public void OnCompleted() { }
    }

    internal class Subscription : IDisposable
    {
        public Action dispose;

        public void Dispose()
        {
            dispose?.Invoke();
            dispose = null;
        }
    }

    public static class Observable
    {
        public static IObservable<long> EveryUpdate()
        {
            return new Stream<long>(on_next =>
            {
                long frame = 0;
                Action tick = () => on_next(frame++);
                EngineHost.every_update.Add(tick);
                return new Subscription { dispose = () => EngineHost.every_update.Remove(tick) };
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new Stream<T>(on_next => source.Subscribe(new Observer<T> { on_next = v => { if (predicate(v)) on_next(v); } }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> on_next)
        {
            return source.Subscribe(new Observer<T> { on_next = on_next });
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component owner) where T : IDisposable
        {
            EngineHost.owned.Add(new KeyValuePair<Component, IDisposable>(owner, disposable));
            return disposable;
        }
    }
}

namespace UniRx.Triggers
{
    public class ObservablePointerDownTrigger : MonoBehaviour, IPointerDownHandler
    {
        internal List<Action<PointerEventData>> handlers = new List<Action<PointerEventData>>();

        public void OnPointerDown(PointerEventData event_data)
        {
            foreach (Action<PointerEventData> h in handlers.ToArray())
                h(event_data);
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<PointerEventData> OnPointerDownAsObservable(this Component component)
        {
            ObservablePointerDownTrigger trigger = component.gameObject.GetComponent<ObservablePointerDownTrigger>() ?? component.gameObject.AddComponent<ObservablePointerDownTrigger>();
            return new Stream<PointerEventData>(on_next =>
            {
                trigger.handlers.Add(on_next);
                return new Subscription { dispose = () => trigger.handlers.Remove(on_next) };
            });
        }
    }
}
