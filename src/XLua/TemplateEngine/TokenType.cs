/*
 * Kinds of template tokens: code, evaluated expressions and plain text.
 */
using XLua;

namespace XLua.TemplateEngine
{
    public enum TokenType
    {
        Code,
        Eval,
        Text
    }

    
}
