// The example's scene-building helpers: objects, components and serialized fields set in code, as a scene file would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	/// <summary>A new object under parent (or at the root) with the given components added in order.</summary>
	public static GameObject Go(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A UI object (with a RectTransform) under parent.</summary>
	public static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		var go = Go(name, parent);
		go.AddComponent<RectTransform>();
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(this GameObject go, params (string field, object value)[] fields) where T : Component
	{
		var c = go.AddComponent<T>();
		foreach (var (f, v) in fields) c.Set(f, v);
		return c;
	}

	/// <summary>Sets a field (public or serialized private, base classes included) as the scene file would.</summary>
	public static T Set<T>(this T target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f == null) continue;
			f.SetValue(f.IsStatic ? null : target, value);
			return target;
		}
		var p = target.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?? throw new ArgumentException(target.GetType().Name + " has no field " + field);
		p.SetValue(target, value);
		return target;
	}

	public static object Get(this object target, string field)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(f.IsStatic ? null : target);
		}
		return target.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(target)
			?? throw new ArgumentException(target.GetType().Name + " has no field " + field);
	}

	public static Text Text(string name, Transform parent, string text = "") { var t = Ui(name, parent).AddComponent<Text>(); t.text = text; return t; }
	public static Image Image(string name, Transform parent) => Ui(name, parent).AddComponent<Image>();
	public static Button Button(string name, Transform parent) { var go = Ui(name, parent); go.AddComponent<Image>(); return go.AddComponent<Button>(); }
	public static Canvas Canvas(string name, Transform parent = null) => Ui(name, parent).AddComponent<Canvas>();
}
