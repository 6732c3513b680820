// Namespaces that some files import and that hold nothing they use.
namespace Log4N { }
namespace MapEditor { }
namespace math_pour_tous { }
