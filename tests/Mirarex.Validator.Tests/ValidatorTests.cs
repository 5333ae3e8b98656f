using System;
using System.Globalization;
using Validator;
using Xunit;

namespace Mirarex.Validator.Tests
{
    public class ValidatorTests
    {
        [Fact]
        public void A_chain_keeps_the_first_failure_and_skips_later_checks()
        {
            var pass = Validator<string>.Init("ann@example.com", "g").Email("email").Length(1, 20, "length");
            Assert.True(pass.IsPass);
            Assert.Equal("ann@example.com", pass.Retrun("fallback"));

            var fail = Validator<string>.Init("not an email", "g").Email("email").Length(1, 3, "length");
            Assert.False(fail.IsPass);
            Assert.Equal(new[] { "email" }, fail.ErrorMessageList);
            Assert.Equal("email", fail.CurrentError);
            Assert.Equal("fallback", fail.Retrun("fallback"));
        }

        [Fact]
        public void An_empty_value_passes_only_when_not_required()
        {
            Assert.True(Validator<string>.Init("", "g").IsRequired(false).Chinese("chinese").Email("email").IsPass);
            Assert.False(Validator<string>.Init("", "g").Email("email").IsPass);
        }

        [Fact]
        public void Range_checks_numbers_and_dates()
        {
            Assert.True(Validator<string>.Init("5").Range(1, 10, "range").IsPass);
            Assert.False(Validator<string>.Init("11").Range(1, 10, "range").IsPass);
            Assert.False(Validator<string>.Init("five").Range(1, 10, "range").IsPass);

            var min = new DateTime(2000, 1, 1);
            var max = new DateTime(2000, 12, 31);
            Assert.True(Validator<string>.Init("2000-06-01").Range(min, max, "range").IsPass);
            Assert.False(Validator<string>.Init("2001-06-01").Range(min, max, "range").IsPass);
        }

        [Fact]
        public void IdCard_checks_the_check_digit_and_both_lengths()
        {
            Assert.True(Validator<string>.Init("11010519491231002X").IdCard("id").IsPass);
            Assert.False(Validator<string>.Init("110105194912310021").IdCard("id").IsPass);
            // A 15-digit birth date reads as yy-MM-dd in the culture these numbers come from.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
            try
            {
                Assert.True(Validator<string>.Init("110105491231002").IdCard("id").IsPass);
                Assert.False(Validator<string>.Init("110105491331002").IdCard("id").IsPass);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Custom_uses_the_given_pattern_and_sends_it_escaped()
        {
            var digits = Validator<string>.Init("123").Custom(@"^\d+$", "digits").RegClientValidator("txt");
            Assert.True(digits.IsPass);
            Assert.Equal(@"txt:{Custom:{RegexStr:'^\\d+$',Msg:'digits'}}", digits.JsonString);
            Assert.False(Validator<string>.Init("12a").Custom(@"^\d+$", "digits").IsPass);
        }

        [Fact]
        public void SQL_Zip_Chinese_QQ_and_URL_check_what_they_name()
        {
            Assert.True(Validator<string>.Init("plain text").SQL("sql").IsPass);
            Assert.False(Validator<string>.Init("x'; drop table t").SQL("sql").IsPass);
            Assert.True(Validator<string>.Init("").IsRequired(false).SQL("sql").IsPass);

            var zip = Validator<string>.Init("100080").Zip("zip").RegClientValidator("txt");
            Assert.True(zip.IsPass);
            Assert.Equal("txt:{Zip:{Msg:'zip'}}", zip.JsonString);
            Assert.False(Validator<string>.Init("012345").Zip("zip").IsPass);

            Assert.True(Validator<string>.Init("中文").Chinese("chinese").IsPass);
            Assert.False(Validator<string>.Init("abc").Chinese("chinese").IsPass);

            Assert.True(Validator<string>.Init("10001").QQ("qq").IsPass);
            Assert.False(Validator<string>.Init("010-12345678").QQ("qq").IsPass);
            Assert.True(Validator<string>.Init("https://example.com/a?b=1").URL("url").IsPass);
        }

        [Fact]
        public void RegClientValidator_writes_the_checks_then_ErrorID_Tip_and_Required()
        {
            var validator = Validator<string>.Init("x").IsRequired(false).Length(1, 2, "it's long").RegClientValidator("txt", "tip", "err");
            Assert.Equal(@"txt:{Length:{Min:'1',Max:'2',Msg:'it\'s long'},ErrorID:'err',Tip:'tip',Required:'false'}", validator.JsonString);
        }

        [Fact]
        public void The_container_checks_its_group_and_counts_errors()
        {
            var container = new ValidatorContainer(true) { GroupName = "g1" };
            var inGroup = container.Add(Validator<string>.Init("bad", "g1")).Email("email");
            var otherGroup = container.Add(Validator<string>.Init("bad", "g2")).Email("email");
            Assert.False(inGroup.IsPass);
            Assert.True(otherGroup.IsPass);
            Assert.False(container.IsAllPass);
            Assert.Equal("Validator.ValidateByGroup('_All');", container.Checked());
            Assert.Equal("Validator.ValidateByGroup('g1');", container.Checked("g1"));

            var all = new ValidatorContainer(true) { GroupName = "_All" };
            all.Add(Validator<string>.Init("bad", "g1")).Email("email");
            all.Add(Validator<string>.Init("bad", "g2")).Email("email");
            all.Add(Validator<string>.Init("ann@example.com", "g2")).Email("email");
            Assert.Equal(2, all.GetErrorCount());
            Assert.Equal(1, all.GetErrorCount("g2"));
            Assert.Equal(2, all.GetErrorCount("_All"));
        }
    }
}
