/*
 * Marks a writable property to be filled by the request-time service injector.
 */
using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection
{

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute()
        {
        }
    }
}
