/*
 * Account processor for general information that rejects adding and removing accounts. Everything
 * else comes from the base class.
 */
using System;

namespace SelvaTor
{
    public class GeneralAccountProcessor : AbstractAccountProcessor
    {
        public override void addAccount(IAccount accont)
        {
            throw new NotSupportedException();
        }

        public override void removeAccount(IAccount account)
        {
            throw new NotSupportedException();
        }
    }
}
