using System;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    /// <summary>
    /// An abstract attribute that may be derived from to create proper attribute checks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface,
        AllowMultiple = true)]
    public abstract class BaseAttribute : Attribute
    {
        /// <summary>
        /// True when the part satisfies this rule; ErrorMessage describes a false result.
        /// </summary>
        public abstract bool Check(Part part);

        public CheckType CheckType { get; }

        public abstract string ErrorMessage { get; }

        /// <summary>
        /// Private, so every subclass goes through the constructor that sets CheckType.
        /// </summary>
        BaseAttribute()
        {
        }

        protected BaseAttribute(CheckType checkType = CheckType.PreCheck) : this()
        {
            CheckType = checkType;
        }
    }
}
