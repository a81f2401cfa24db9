/*
 * Equates ClientInfo objects by Rcd alone and hashes Rcd to match, so records with equal Rcd but
 * other differences count as one.
 */
using System.Collections.Generic;

namespace Service.Models.Tasks
{
        public class DistinctClientInfoComparer : IEqualityComparer<ClientInfo>
        {
            public bool Equals(ClientInfo x, ClientInfo y)
            {
                return x.Rcd == y.Rcd;
            }

            public int GetHashCode(ClientInfo obj)
            {
                return obj.Rcd.GetHashCode();
            }
        }
    
}
