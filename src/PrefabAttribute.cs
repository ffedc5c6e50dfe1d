using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class PrefabAttribute : Attribute
{
    private string _name;

    public PrefabAttribute() { _name = String.Empty; }
    public PrefabAttribute(string name)
        : base() { _name = name; }
    public string Name { get { return _name; } }
}
