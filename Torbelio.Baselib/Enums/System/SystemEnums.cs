/*
 * Declares the document operation, system operation and recipe status enums.
 */
namespace Torbelio.Baselib.Enums.System;

public enum DocumentOperation { None, Create, Modify }

public enum SystemOperation { Exit }

public enum RecipeStatus { Enabled, Disabled }
