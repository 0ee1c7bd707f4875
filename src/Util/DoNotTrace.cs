/*
 * Declares an empty marker attribute that carries no data or behaviour.
 */
using System;

namespace USSIMOview.Util {
    public class DoNotTrace : Attribute { }
}
