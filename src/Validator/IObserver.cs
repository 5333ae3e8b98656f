/*
 * Declares one callback taking an ISubject; ValidatorContainer implements it with an empty body.
 */
using System;

namespace Validator
{
    public interface IObserver
    {
        void GetValidatorStat(ISubject subject);
    }
}
