// Stand-in for UnityEngine.Events: UnityEvent and UnityAction. Listeners added in code stand for the calls a
// scene wires in the inspector. Own code after Unity's public docs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        List<Delegate> llamadas = new List<Delegate>();
        protected void Agregar(Delegate d) => llamadas.Add(d);
        protected void Quitar(Delegate d) => llamadas.Remove(d);
        public void RemoveAllListeners() => llamadas.Clear();
        protected IEnumerable<Delegate> Llamadas => llamadas.ToList();
        // Copia para Instantiate: lleva las llamadas, como las llamadas persistentes de una escena, y las que van
        // a un objeto o componente de la jerarquía copiada van a su copia
        internal UnityEventBase Copia(Func<Object, object> copia)
        {
            var c = (UnityEventBase)MemberwiseClone();
            c.llamadas = llamadas.Select(d => d.Target is Object o ? Delegate.CreateDelegate(d.GetType(), copia(o), d.Method) : d).ToList();
            return c;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Agregar(call);
        public void RemoveListener(UnityAction call) => Quitar(call);
        public void Invoke() { foreach (UnityAction d in Llamadas) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Agregar(call);
        public void RemoveListener(UnityAction<T0> call) => Quitar(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Llamadas) d(arg0); }
    }
}
