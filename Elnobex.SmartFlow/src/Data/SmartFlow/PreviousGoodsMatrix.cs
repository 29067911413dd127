/*
 * Maps each previous-goods key to a nested string dictionary. It can be built empty, copied from
 * another dictionary, or rebuilt by binary deserialization.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    [System.Serializable]
    public class PreviousGoodsMatrix : Dictionary<string, Dictionary<string, string>>
    {
        public PreviousGoodsMatrix()
        {
        }

        public PreviousGoodsMatrix(IDictionary<string, Dictionary<string, string>> matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// Lets binary serialization, enabled by the Serializable attribute, restore the dictionary
        /// entries.
        /// </summary>
        protected PreviousGoodsMatrix(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Returns a new list of the outer keys, so later changes to the matrix do not alter it.
        /// </summary>
        public List<string> GetPreviousGoodsList()
        {
            return Keys.ToList();
        }
    }
}
