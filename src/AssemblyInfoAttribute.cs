/*
 * Attribute that takes one string argument; the constructor ignores it.
 */
using System;

namespace App
{
    class AssemblyInfoAttribute: Attribute
    {
        public AssemblyInfoAttribute(string str)
        {

        }
    }
}
