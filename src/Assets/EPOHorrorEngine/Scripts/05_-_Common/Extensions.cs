/*
 * Deep-copies objects through reflection, exposed as Clone on UnityEvent types. Also provides a
 * component that destroys its GameObject after a delay and raises an event when destroyed.
 * DeepCopy rejects null, then DoCopy recurses through arrays and the fields of every class level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using System.Reflection;
using System;






//>>>>>>>>>>>>>>TODO ESTO ESTÁ AQUI PARA PODER USAR .CLONE() EN LOS UNITY EVENT

public static class ReflectionHelper
{//para no bugear en builds :)
    /// <summary>
    /// Collects base-type fields first and stops at object; DeclaredOnly keeps each level from
    /// listing inherited fields twice.
    /// </summary>
    public static List<FieldInfo> GetAllFields(this Type type, BindingFlags flags)
    {
        if (type == typeof(object))
        {
            return new List<FieldInfo>();
        }
        List<FieldInfo> list = GetAllFields(type.BaseType, flags);
        list.AddRange(type.GetFields(flags | BindingFlags.DeclaredOnly));
        return list;
    }

    public static T DeepCopy<T>(T obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException("Object cannot be null");
        }
        return (T)DoCopy(obj);
    }

    static object DoCopy(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        Type type = obj.GetType();

        // Delegates come back as they are, so a cloned event's listeners still call the original
        // targets.
        if (type.IsValueType || type == typeof(string) || obj is Delegate)
        {
            return obj;
        }
        if (type.IsArray)
        {
            Type elementType = type.GetElementType();
            var array = obj as Array;
            Array copied = Array.CreateInstance(elementType, array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                copied.SetValue(DoCopy(array.GetValue(i)), i);
            }
            return Convert.ChangeType(copied, obj.GetType());
        }

        // Scene objects and assets are shared rather than duplicated, so clones reference the same
        // components.
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return obj;

        if (type.IsClass)
        {
            // Needs a parameterless constructor; a field that is null in the source keeps the
            // constructor's value in the clone.
            object clone = Activator.CreateInstance(obj.GetType());
            foreach (FieldInfo fieldInfo in type.GetAllFields(
      BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.NonPublic |
      BindingFlags.Instance))
            {
                object fieldValue = fieldInfo.GetValue(obj);
                if (fieldValue != null)
                {
                    fieldInfo.SetValue(clone, DoCopy(fieldValue));
                }
            }
            return clone;
        }
        throw new ArgumentException("Unknown type");
    }
}

public static class UnityEventExtension
{
    public static T Clone<T>(this T ev) where T : UnityEventBase
    {
        return ReflectionHelper.DeepCopy(ev);
    }
}

//>>>>>>>>>>>>>>>>>>>>>>>>>>




//CLASE para poder hacer destruir automatico a un objeto
public class DestroyOnTime : MonoBehaviour
{
    public bool autoDestruir = true;
    public float Time = 5f;
    public UnityEngine.Events.UnityEvent EventoDestroy;

    void Start()
    {
        // With autoDestruir off, nothing destroys the object until AutoDestruir or
        // DestruirEnTiempo is called.
        if(autoDestruir)AutoDestruir();
    }

    public void AutoDestruir()
    {
        Destroy(gameObject, Time);
    }
    public void DestruirEnTiempo(float t)
    {
        Destroy(gameObject, t);
    }


    void OnDestroy()
    {
        EventoDestroy.Invoke();
    }
}
