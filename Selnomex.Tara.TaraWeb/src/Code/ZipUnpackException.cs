/*
 * Adds nothing to Exception beyond a message and a distinct type to catch.
 */
using System;
using System.Web;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class ZipUnpackException : Exception
    {
        public ZipUnpackException(string message)
            : base(message)
        {
        }
    }
}
