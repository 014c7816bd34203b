/*
 * Dynamo is the concrete, non-generic form of the fluent dynamic object builder; it adds only the
 * two constructors.
 */
using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Utility {
    public class Dynamo : DynamoBase<Dynamo> {
        public Dynamo() {
        }

        public Dynamo(IDictionary<string, object> members) : base(members) {
        }
    }
}
