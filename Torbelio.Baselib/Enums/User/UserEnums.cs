/*
 * Declares the user role, login result and login action enums.
 */
namespace Torbelio.Baselib.Enums.User;

public enum RoleType { Operator, Engineer, Administrator }

public enum LoginResult { Success, Failed }

public enum LoginAction { Login, ReLogin }
