// MyValidator.js in a real DOM, on a page of the shape ValidatorContainer.RenderClinetValidator writes.
const { test } = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const path = require('node:path');
const { JSDOM } = require('jsdom');

const script = fs.readFileSync(path.join(__dirname, '../../src/Validator/Resources/MyValidator.js'), 'utf8');
const rendered = `var Validator;
function InitValidator(){
Validator=new MyValidator(ValidatorContainer);
}
BindEvent(window,'onload',InitValidator);
var ValidatorContainer={Account:{txtName:{Length:{Min:'1',Max:'5',Msg:'Name: 1 to 5 letters'},English:{Msg:'Name: letters only'},ErrorID:'nameError'},` +
    `txtAge:{Integer:{Msg:'Age: a whole number'},Range:{Min:'1',Max:'120',Type:'Number',Msg:'Age: 1 to 120'},Tip:'ageTip',Required:'false'}},` +
    `Contact:{txtZip:{Zip:{Msg:'Zip: six digits'},Tip:'zipTip'}}};`;

async function page(values) {
    const dom = new JSDOM(`<html><head><script>${script}</script><script>${rendered}</script></head><body>
<img id='falseIcon' src='icons.gif' style='display:none'><form>
<input id='txtName'><span id='nameError'></span>
<input id='txtAge'><span id='ageTip'></span>
<input id='txtZip'><span id='zipTip'></span></form></body></html>`, { runScripts: 'dangerously' });
    await new Promise(resolve => dom.window.addEventListener('load', resolve));
    for (const id in values) dom.window.document.getElementById(id).value = values[id];
    return dom.window;
}

const text = (window, id) => window.document.getElementById(id).innerHTML;
const iconShown = (window, id) => window.document.getElementById(id + '_falseIcon').style.display != 'none';

test('a bad value fails its group and shows its Msg and the icon', async () => {
    const window = await page({ txtName: 'Ann1', txtAge: '200' });
    assert.strictEqual(window.Validator.ValidateByGroup('Account'), false);
    assert.strictEqual(text(window, 'nameError'), 'Name: letters only');
    assert.strictEqual(text(window, 'ageTip'), 'Age: 1 to 120');
    assert.ok(iconShown(window, 'txtName'));
});

test('good values pass and clear the marks; an empty optional field passes', async () => {
    const window = await page({ txtName: 'Ann1', txtAge: '' });
    window.Validator.ValidateByGroup('Account');
    window.document.getElementById('txtName').value = 'Ann';
    assert.strictEqual(window.Validator.ValidateByGroup('Account'), true);
    assert.strictEqual(text(window, 'nameError'), '');
    assert.ok(!iconShown(window, 'txtName'));
    assert.strictEqual(text(window, 'ageTip'), '');
});

test("'_All' covers every group", async () => {
    const window = await page({ txtName: 'Ann', txtZip: '012345' });
    assert.strictEqual(window.Validator.ValidateByGroup('Account'), true);
    assert.strictEqual(window.Validator.ValidateByGroup('_All'), false);
    assert.strictEqual(text(window, 'zipTip'), 'Zip: six digits');
});

test('the rules follow the server checks', async () => {
    const window = await page({ txtName: 'secret' });
    const rules = window.MyValidator.Rules;
    assert.ok(rules.SQL('plain text') && !rules.SQL("x'; drop table t"));
    assert.ok(rules.QQ('10001') && !rules.QQ('010-12345678') && rules.URL('https://example.com/a?b=1'));
    const dates = { Min: '2000-01-01', Max: '2000-12-31', Type: 'Date' };
    assert.ok(rules.Range('2000-06-01', dates) && !rules.Range('2001-06-01', dates) && !rules.Range('soon', dates));
    assert.ok(rules.Repeat('secret', { To: 'txtName' }) && !rules.Repeat('other', { To: 'txtName' }) && rules.Repeat('abc', { To: 'abc' }));
    assert.ok(rules.IdCard('11010519491231002X') && !rules.IdCard('110105194912310021'));
    assert.ok(rules.IdCard('110105491231002') && !rules.IdCard('110105491331002') && !rules.IdCard('991051949123100'));
    assert.ok(rules.Custom('123', { RegexStr: '^\\d+$' }) && !rules.Custom('12a', { RegexStr: '^\\d+$' }));
});
