// Stand-in for the Parse SDK, which is not served: nothing of it is called, so the namespace is empty.
namespace Parse { }
