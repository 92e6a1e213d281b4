/*
 * Gives a type-descriptor operation its container, instance and property, change notifications and
 * service lookup.
 */
using System;

namespace System.ComponentModel
{
    public interface ITypeDescriptorContext : IServiceProvider
    {
        void OnComponentChanged();
        bool OnComponentChanging();

        IContainer Container { get;}
        object Instance { get;}
        PropertyDescriptor PropertyDescriptor { get;}
    }
}
