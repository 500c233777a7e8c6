/*
 * Forwards calls by reflection to a type named SecureProxyReflect, loaded from SecureProxy.dll
 * next to the executing assembly. The assembly is read on first use, and its type and one instance
 * are kept in static fields for every later call. Initialize calls the instance's Initialize once
 * and caches a non-null result. SecureMethod01 to SecureMethod09 each pass their argument array to
 * the method of the same name.
 */
using System;
using System.IO;
using System.Reflection;


////////////////////////////////////////////////////////////////////////////////
//This class was deisgned to prevent some code dump attack.
//By using reflection the original ytop DLL is wrappered by new solution
////////////////////////////////////////////////////////////////////////////////
public class SecureProxyBridge
{
    private static Object assemblyObject=null;
    private static Type assemblyClass=null;
    
    private static void getProxyAssembly(){
        string rootPath=Assembly.GetExecutingAssembly().Location;
        // The path is the running assembly's directory plus a fixed file name; LoadFile throws if
        // that file is missing.
        Assembly assembly =Assembly.LoadFile(Path.GetDirectoryName(rootPath)+"/SecureProxy.dll");
        assemblyClass=assembly.GetType("SecureProxyReflect");//get the type which the dll export, return the type for further use
        assemblyObject=assembly.CreateInstance("SecureProxyReflect");//instanciate the class and return the instance object for further use
    }
    
    private static object initializeObject=null;
    private static object InitializeCall(Object[] parameters){
        if(assemblyObject==null){
            getProxyAssembly();
        }
        MethodInfo secureMethod = assemblyClass.GetMethod("Initialize"); 
        // The parameters array is wrapped in a one-element array so the target receives it as a
        // single object[] argument instead of having it spread over several parameters.
        initializeObject = secureMethod.Invoke(assemblyObject, new Object[]{parameters});
        return initializeObject;
    }
    
    private static object SecureMethodCall(int index, Object[] parameters){
        // Only indices 1 to 9 map to methods; any other index returns null before anything is
        // loaded.
        if (index < 1 || index > 9)
            return null;
        if(assemblyObject==null){
            getProxyAssembly();
        }
        // The index is zero-padded to two digits, so 3 looks up SecureMethod03.
        MethodInfo secureMethod = assemblyClass.GetMethod("SecureMethod"+ string.Format ("{0:00}", index)); 
        return secureMethod.Invoke(assemblyObject, new Object[]{parameters});
    }
    
    public static Object Initialize(Object[] parameters){
        // A null result isn't treated as cached, so later calls invoke the target again until it
        // returns something non-null.
        if(initializeObject!=null)
            return initializeObject;
        initializeObject=InitializeCall(parameters);
        return initializeObject;
    }
    
    public static Object SecureMethod01 (Object[] parameters){
        return SecureMethodCall(1, parameters);
    }
    
    public static Object SecureMethod02 (Object[] parameters){
        return SecureMethodCall(2, parameters);
    }
    
    public static Object SecureMethod03 (Object[] parameters){
        return SecureMethodCall(3, parameters);
    }
    
    public static Object SecureMethod04 (Object[] parameters){
        return SecureMethodCall(4, parameters);
    }
    
    public static Object SecureMethod05 (Object[] parameters){
        return SecureMethodCall(5, parameters);
    }
    
    public static Object SecureMethod06 (Object[] parameters){
        return SecureMethodCall(6, parameters);
    }
    
    public static Object SecureMethod07 (Object[] parameters){
        return SecureMethodCall(7, parameters);
    }
    
    public static Object SecureMethod08 (Object[] parameters){
        return SecureMethodCall(8, parameters);
    }
    
    public static Object SecureMethod09 (Object[] parameters){
        return SecureMethodCall(9, parameters);
    }
}
