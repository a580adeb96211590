/*
 * Exception carrying only a message, passed unchanged to the base Exception.
 */
using System;

namespace SelvaTor
{
    public class DomainDataInvalideException: Exception
    {
        public DomainDataInvalideException(string p): base(p)
        {

        }
    }//class DomainDataInvalideException
}
