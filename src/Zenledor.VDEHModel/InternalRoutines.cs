/*
 * Helpers shared by node collections for free names and order numbers. The ordering helpers read
 * and write a Description property named by a string through reflection, so any StructNode type
 * with such a property can use them. A failure whose inner exception is a VDException is rethrown
 * unwrapped; any other failure is rethrown as is.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    internal static class InternalRoutines
    {
        /// <summary>
        /// Returns the smallest n from 1 upward for which both the name "nameBase n" and the code n
        /// are free. For example, with "Family 1" taken and code 2 taken, the result is n = 3 and
        /// the name "Family 3".
        /// </summary>
        internal static void FindFreeNameAndCode(string nameBase, Dictionary<string, Guid> namesArray,
                            Dictionary<int, Guid> codesArray, out string freeName, out int freeCode)
        {
            freeCode = 1;
            freeName = string.Format("{0} {1}", nameBase, freeCode);

            while ((namesArray.ContainsKey( freeName )) || (codesArray.ContainsKey( freeCode )))
            {
                freeName = string.Format("{0} {1}", nameBase, ++freeCode);
            }
        }

        /// <summary>
        /// Dictionary keys are order numbers. The first node is set to -1 before the second gets
        /// orderNo1, so the two nodes never hold the same number when a setter runs. Afterwards the
        /// dictionary entries are exchanged to match.
        /// </summary>
        internal static void SwapNodesOrder<NodeT>(Dictionary<int, NodeT> orderedNodesArray,
                                                     string propFieldName, int orderNo1, int orderNo2 ) where NodeT : StructNode
        {
            try
            {
                NodeT src = orderedNodesArray[orderNo1];
                NodeT dst = orderedNodesArray[orderNo2];
                Type curType = typeof( NodeT );

                PropertyInfo curProp = curType.GetProperty( propFieldName );

                Description srcDsc = (Description) curProp.GetValue( src, null );
                Description dstDsc = (Description) curProp.GetValue( dst, null );

                srcDsc.OrderNumer = -1;
                curProp.SetValue(src, srcDsc, null);

                dstDsc.OrderNumer = orderNo1;
                curProp.SetValue(dst, dstDsc, null);

                srcDsc.OrderNumer = orderNo2;
                curProp.SetValue(src, srcDsc, null);

                orderedNodesArray[orderNo1] = dst;
                orderedNodesArray[orderNo2] = src;
            }
            catch (Exception ex)
            {
                if (ex.InnerException is VDException)
                    throw ex.InnerException;

                throw;
            }
        }

        /// <summary>
        /// Expects the deleted node's entry to still be in the dictionary, so Count equals the old
        /// highest order number. Each later node moves down one key and gets that number, and then
        /// the last key is removed. For example, with keys 1 to 4 and 2 deleted, 3 moves to 2, 4
        /// moves to 3, and key 4 is dropped.
        /// </summary>
        internal static void RefreshOrderNumbersAfterDelete<NodeT>(Dictionary<int, NodeT> orderedNodesArray,
                                                     string propFieldName, int deletedOrderNo )
            where NodeT : StructNode
        {
            try
            {
                Type curType = typeof( NodeT );
                PropertyInfo curProp = curType.GetProperty( propFieldName );

                for( int indexOrderNumber = deletedOrderNo + 1; indexOrderNumber <= orderedNodesArray.Count; indexOrderNumber++ )
                {
                    NodeT cur = orderedNodesArray[indexOrderNumber];
                    Description curDsc = (Description) curProp.GetValue( cur, null );

                    curDsc.OrderNumer = indexOrderNumber - 1;
                    curProp.SetValue( cur, curDsc, null );

                    orderedNodesArray[indexOrderNumber - 1] = cur;
                }

                orderedNodesArray.Remove(orderedNodesArray.Count);
            }
            catch (Exception ex)
            {
                if (ex.InnerException is VDException)
                    throw ex.InnerException;

                throw;
            }
        }
    }
}
