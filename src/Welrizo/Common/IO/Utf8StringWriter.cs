/*
 * Reports UTF-8 instead of StringWriter's default UTF-16, so XML declarations written through it
 * say utf-8.
 */
using System.Text;

namespace Welrizo.Common.IO
{
    public class Utf8StringWriter : System.IO.StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;        
    }    
}
