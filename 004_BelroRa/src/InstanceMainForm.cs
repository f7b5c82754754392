/*
 * Holds one shared IfWzdMainFormInterrupt reference in a static field. A value is stored only
 * while the field is still null, so any assignment after a non-null value has been stored leaves
 * it unchanged.
 */
using System;

/// <summary>
/// フォームフォームインスタンス化用
/// </summary>
namespace BelroRa
{
    public sealed class InstanceMainForm
    {
        private static volatile IfWzdMainFormInterrupt wzdMainFormInterrupt;
        private static object syncRootForWzdMainFormInterrupt = new Object();

        public static IfWzdMainFormInterrupt WzdMainFormInterrupt
        {
            set
            {
                if (wzdMainFormInterrupt == null)
                {
                    lock (syncRootForWzdMainFormInterrupt)
                    {
                        wzdMainFormInterrupt = value;
                    }
                }
            }
            get { return wzdMainFormInterrupt; }
        }
    }
}
