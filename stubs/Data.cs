// Plain stand-in for the host application's data framework (the real one cannot be had here):
// objects, results, data and relation accessors, and the two accesses that hand them out.
using System.Collections.Generic;
using torneTec.Application.DataAccessHelpers;
using TorneTec.Hbc.Data.Helpers.MapperAccessor;

namespace TorneTec.Hbc.Data
{
    public interface IObjectBase
    {
    }

    /// <summary>An object of the host: a bag of named properties.</summary>
    public class ObjectBase : IObjectBase
    {
        public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
    }

    public interface IResult
    {
        bool Succeeded { get; }
    }

    public class Result : IResult
    {
        public Result(bool succeeded)
        {
            this.Succeeded = succeeded;
        }

        public static Result Success
        {
            get { return new Result(true); }
        }

        public static Result Error
        {
            get { return new Result(false); }
        }

        public bool Succeeded { get; private set; }

        public string MessageInformation { get; private set; }

        public void SetMessageInformation(string message)
        {
            this.MessageInformation = message;
        }
    }

    public interface IDataAccessor<T>
    {
        T GetValue(IObjectBase obj);
    }

    public interface IRelationAccessor
    {
        IEnumerable<IObjectBase> TopNodes { get; }

        IEnumerable<IObjectBase> Children(IObjectBase t);

        IResult CanAdd(IEnumerable<IObjectBase> eN);

        IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower);

        IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower);
    }

    /// <summary>One access of the host: the kernel's or the module's.</summary>
    public class Access
    {
        public Access(Host host)
        {
            this.DataAspect = new DataAspect(host, this);
        }

        public DataAspect DataAspect { get; private set; }
    }

    public class DataAspect
    {
        private readonly Host host;
        private readonly Access access;

        public DataAspect(Host host, Access access)
        {
            this.host = host;
            this.access = access;
        }

        public IDataAccessor<T> GetDataAccessor<T>(string name, params object[] args)
        {
            return new PropertyAccessor<T>(name);
        }

        public IRelationAccessor GetRelationAccessor(string name, params object[] args)
        {
            return this.host.GetRelationAccessor(this.access, name, args);
        }
    }
}
